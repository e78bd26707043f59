/*
 * Keeps a pop-up list of the stored guide lines whose names contain "Curva", seeded from the
 * vehicle-guide model's stored lines and kept in step with them through their change event.
 * Deleting removes a name only from this list and remembers it so later additions skip it.
 * Choosing a line makes it the model's selected line, runs its paint command and closes the
 * pop-up.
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
    public class PaginaListaDeLinhasCurvaPopUpViewModel : ModeloApresentacaoBase<Void, Void>
    {
        /// <summary>
        /// Names deleted by the user; they stay here for the object's lifetime, so a deleted name
        /// is not shown again even if the model adds it again.
        /// </summary>
        private ObservableCollection<string> tipoDeLinhaCurvaRemovidas = new ObservableCollection<string>();

        public PaginaListaDeLinhasCurvaPopUpViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            ModeloAplicacaoControladorVeiculoGuia modeloAplicacaoControladorVeiculoGuia)
            : base(bus, messageDialog, navigationController)
        {
            this.ModeloAplicacaoControladorVeiculoGuia = modeloAplicacaoControladorVeiculoGuia;

            // Removing the handler before adding it keeps at most one subscription of this
            // instance on the shared collection.
            ModeloAplicacaoControladorVeiculoGuia.LinhasAbGuardadas.CollectionChanged -= OnLinhasAbGuardadasCollectionChanged;
            ModeloAplicacaoControladorVeiculoGuia.LinhasAbGuardadas.CollectionChanged += OnLinhasAbGuardadasCollectionChanged;

            // Case-sensitive substring filter: stored lines ["Curva 1", "Reta 2"] give a list
            // holding only "Curva 1".
            TipoDeLinhaCurva = new ObservableCollection<string>(ModeloAplicacaoControladorVeiculoGuia.LinhasAbGuardadas.Where(x => x.Contains("Curva")));
        }

        public ObservableCollection<string> TipoDeLinhaCurva { get; }
        public ModeloAplicacaoControladorVeiculoGuia ModeloAplicacaoControladorVeiculoGuia { get; }

        public void ApagarLinhaCurvaSelecionadaGerenciarAb(string selectedLine)
        {
            if (!TipoDeLinhaCurva.Contains(selectedLine))
            {
                return;
            }

            // The model's stored lines are not touched; only this list and the deleted-name set
            // change. A name not in the list is ignored.
            tipoDeLinhaCurvaRemovidas.Add(selectedLine);
            TipoDeLinhaCurva.RemoveAt(TipoDeLinhaCurva.IndexOf(selectedLine));
        }

        public void LinhaSelecionadaCurvaPopUp(string selectedLineCurve)
        {
            // Checked against all stored lines, not only the shown ones, so a deleted curve name
            // can still be selected here.
            if (!ModeloAplicacaoControladorVeiculoGuia.LinhasAbGuardadas.Contains(selectedLineCurve))
            {
                return;
            }

            ModeloAplicacaoControladorVeiculoGuia.LinhaAbGuardadaSelecionada = selectedLineCurve;
            // Runs after the selection is set so the command works on the new line.
            ModeloAplicacaoControladorVeiculoGuia.ComandoPintarLinhaAbGuardadaSelecionada.Execute(null);
            NavigationController.PopAsync(this);
        }

        public void FecharPopUpGerenciarAB(string popUpListaVisual)
        {
            // Any non-null argument closes the pop-up; its value is not used.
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
            // Only Add and Reset are handled; Remove, Replace and Move in the model leave this
            // list as it is.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (string item in e.NewItems)
                    {
                        if (!tipoDeLinhaCurvaRemovidas.Contains(item) && item.Contains("Curva"))
                        {
                            TipoDeLinhaCurva.Add(item);
                        }
                    }

                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Clears shown lines but keeps the deleted-name set.
                    TipoDeLinhaCurva.Clear();
                    break;
            }
        }
    }
}
