/*
 * Keeps a pop-up list of the stored guide lines whose names contain "Reta", filled from the
 * vehicle-guide model's stored lines and updated from their change event. Deleting hides a name in
 * this list only and records it so later additions skip it. Selecting a line stores it as the
 * model's selected line, runs the paint command and closes the pop-up.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Presentation.View;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.PopUp
{
    public class PaginaListaDeLinhasRetaPopUpViewModel : ModeloApresentacaoBase<Void, Void>
    {
        /// <summary>
        /// Deleted names are kept here for the life of the object and block the same name from
        /// being added back by the change handler.
        /// </summary>
        private ObservableCollection<string> tipoDeLinhaRetaRemovidas = new ObservableCollection<string>();

        public PaginaListaDeLinhasRetaPopUpViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            ModeloAplicacaoControladorVeiculoGuia modeloAplicacaoControladorVeiculoGuia)
            : base(bus, messageDialog, navigationController)
        {
            this.ModeloAplicacaoControladorVeiculoGuia = modeloAplicacaoControladorVeiculoGuia;

            // Unsubscribing first keeps this instance subscribed to the shared collection only
            // once.
            ModeloAplicacaoControladorVeiculoGuia.LinhasAbGuardadas.CollectionChanged -= OnLinhasAbGuardadasCollectionChanged;
            ModeloAplicacaoControladorVeiculoGuia.LinhasAbGuardadas.CollectionChanged += OnLinhasAbGuardadasCollectionChanged;

            // Substring match is case-sensitive: "Reta 3" is listed, "reta 3" is not.
            TipoDeLinhaReta = new ObservableCollection<string>(ModeloAplicacaoControladorVeiculoGuia.LinhasAbGuardadas.Where(x => x.Contains("Reta")));
        }

        public ObservableCollection<string> TipoDeLinhaReta { get; }
        public ModeloAplicacaoControladorVeiculoGuia ModeloAplicacaoControladorVeiculoGuia { get; }

        public void ApagarLinhaRetaSelecionadaGerenciarAb(string selectedLine)
        {
            if (!TipoDeLinhaReta.Contains(selectedLine))
            {
                return;
            }

            // Only this list and the deleted-name set change; the model keeps the line. Unknown
            // names return early.
            tipoDeLinhaRetaRemovidas.Add(selectedLine);
            TipoDeLinhaReta.RemoveAt(TipoDeLinhaReta.IndexOf(selectedLine));
        }

        public void LinhaSelecionadaPopUp(string selectedLine)
        {
            // Validated against every stored line, so a line hidden from this list can still be
            // chosen.
            if (!ModeloAplicacaoControladorVeiculoGuia.LinhasAbGuardadas.Contains(selectedLine))
            {
                return;
            }

            // The selection is set before the paint command runs, so the command sees the chosen
            // line.
            ModeloAplicacaoControladorVeiculoGuia.LinhaAbGuardadaSelecionada = selectedLine;
            ModeloAplicacaoControladorVeiculoGuia.ComandoPintarLinhaAbGuardadaSelecionada.Execute(null);
            NavigationController.PopAsync(this);
        }

        public void FecharPopUpGerenciarAB(string popUpListaVisual)
        {
            // A null argument leaves the pop-up open; any other value closes it.
            if (popUpListaVisual == null)
            {
                return;
            }

            NavigationController.PopAsync(this);
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        private void OnLinhasAbGuardadasCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions and resets are mirrored; other change kinds are ignored.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (string item in e.NewItems)
                    {
                        // A new "Reta 5" is shown unless it was deleted earlier.
                        if (!tipoDeLinhaRetaRemovidas.Contains(item) && item.Contains("Reta"))
                        {
                            TipoDeLinhaReta.Add(item);
                        }
                    }

                    break;

                case NotifyCollectionChangedAction.Reset:
                    // The deleted-name set survives a reset.
                    TipoDeLinhaReta.Clear();
                    break;
            }
        }
    }
}
