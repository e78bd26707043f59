/*
 * Offers two pickers, 12 module addresses and 12 output addresses built from fixed start values,
 * each with a selected value. The constructor sets the selections directly on the fields, so
 * unlike the setters it raises no change for them. Confirm and back are SynchronizedCommand
 * wrappers that pop this view model from the navigation controller, and the run start and finish
 * hooks complete at once.
 */
#region Imports

using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

#endregion

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    public class ConfiguracaoDeEnderecoDoComandoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private int enderecoDoModulo;
        private int enderecoDoSaida;
        private ObservableCollection<int> listaEnderecoDoModulo;
        private ObservableCollection<int> listaEnderecoDoSaida;

        public ConfiguracaoDeEnderecoDoComandoViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Skip, true);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Skip, true);
            // Assigning through the setter replaces a null field, so a change is raised for the
            // list before it is filled.
            ListaEnderecoDoModulo = new ObservableCollection<int>();
            var numeroDeEnderecoDisponivel = 12;

            // The upper bound is exclusive, so the list has 12 entries, 2548791 through 2548802.
            for (var i = 2548791; i < 2548791 + numeroDeEnderecoDisponivel; i++)
            {
                this.ListaEnderecoDoModulo.Add(i);
            }
            // Sets the field directly, so no change is raised; the view reads 2548791, the first
            // list entry, on its first binding.
            this.enderecoDoModulo = 2548791;

            // The output list is created only after the module list is full, but neither depends
            // on the other.
            ListaEnderecoDoSaida = new ObservableCollection<int>();
            var numeroDasSaidas = 12;

            // Adds outputs 548 through 559; the exclusive bound stops before 560.
            for (var i = 548; i < 548 + numeroDasSaidas; i++)
            {
                this.ListaEnderecoDoSaida.Add(i);
            }
            // Direct field write again, selecting the first output entry without notifying.
            this.enderecoDoSaida = 548;
            SprayerViewModel = sprayerViewModel;
        }

        public ObservableCollection<int> ListaEnderecoDoModulo
        {
            get => listaEnderecoDoModulo;
            set
            {
                // Reference comparison: reassigning the same instance raises nothing.
                if (Equals(ListaEnderecoDoModulo, value)) return;
                listaEnderecoDoModulo = value;
                OnPropertyChanged("ListaEnderecoDoModulo");
            }
        }

        public ObservableCollection<int> ListaEnderecoDoSaida
        {
            get => listaEnderecoDoSaida;
            set
            {
                if (Equals(ListaEnderecoDoSaida, value)) return;
                listaEnderecoDoSaida = value;
                OnPropertyChanged("ListaEnderecoDoSaida");
            }
        }

       
        public ICommand BtnConfirmar => this.comandoBtnConfirmar;
        public ICommand BtnVoltar => this.comandoBtnVoltar;

        /// <summary>
        /// Exposes the field enderecoDoModulo under a longer name; change notifications carry the
        /// property name, not the field name.
        /// </summary>
        public int EnderecoDoModuloSelecionada
        {
            get => enderecoDoModulo;
            set
            {
                if (enderecoDoModulo == value) return;
                enderecoDoModulo = value;
                OnPropertyChanged("EnderecoDoModuloSelecionada");
            }
        }

        /// <summary>
        /// Guarded like the module selection: an unchanged value raises nothing.
        /// </summary>
        public int EnderecoDoSaidaSelecionada
        {
            get => enderecoDoSaida;
            set
            {
                if (enderecoDoSaida == value) return;
                enderecoDoSaida = value;
                OnPropertyChanged("EnderecoDoSaidaSelecionada");
            }
        }

        public SprayerViewModel SprayerViewModel { get; }


        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        /// <summary>
        /// Pops the screen without reading either selection.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        /// <summary>
        /// No cleanup is needed at the end of the run, so an already completed task is returned.
        /// </summary>
        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
    }
}
