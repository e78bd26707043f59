/*
 * Offers two pickers, one of 12 consecutive module addresses and one of 12 consecutive output
 * addresses, with a selected value for each. The constructor builds both lists from fixed start
 * values and then selects the first entry of each through the property setters, so bindings see a
 * change. Confirm and back are SynchronizedCommand wrappers that only pop this view model from the
 * navigation controller.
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
    public class ConfiguracaoDeEnderecoAtuadorViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private int enderecosDoModulo;
        private int enderecoDoSaida;
        private ObservableCollection<int> listaDeEnderecosDoModulo;
        private ObservableCollection<int> listaDeEnderecoDoSaida;

        public ConfiguracaoDeEnderecoAtuadorViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Skip, true);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Skip, true);
            // The lists are assigned through their setters; each replaces a null field with a new
            // instance, so a change is raised for both.
            ListaDeEnderecosDoModulo = new ObservableCollection<int>();
            ListaDeEnderecoDoSaida = new ObservableCollection<int>();
            // These reset to 0 so that the setter calls below see a different value and raise
            // their changes.
            enderecosDoModulo = 0;
            enderecoDoSaida = 0;

            var numeroDeEnderecoDisponivel = 12;
            var enderecoDoModulo = 2548791; //Endereco do modulo.
            // Adds 12 consecutive values from the start address: 2548791 up to 2548802, since the
            // exclusive bound stops before 2548803.
            for (var i = enderecoDoModulo; i < enderecoDoModulo + numeroDeEnderecoDisponivel; i++)
            {
                this.ListaDeEnderecosDoModulo.Add(i);
            }
            // Goes through the setter; the field is 0, so 2548791 is stored and a change is
            // raised, selecting the first list entry.
            EnderecosDoModulo = enderecoDoModulo;

            var numeroDasSaidas = 12;
            var enderecoInicialDaSaida = 548; //Endereco saida.

            // Same pattern for outputs: 548 through 559.
            for (var i = enderecoInicialDaSaida; i < enderecoInicialDaSaida + numeroDasSaidas; i++)
            {
                this.ListaDeEnderecoDoSaida.Add(i);
            }
            // Selects 548, the first output entry, through the setter so bound views are notified.
            EnderecoDoSaida = enderecoInicialDaSaida;

            SprayerViewModel = sprayerViewModel;
        }

        public ObservableCollection<int> ListaDeEnderecosDoModulo
        {
            get => listaDeEnderecosDoModulo;
            set
            {
                // Compares references, so only a different collection instance raises a change.
                if (Equals(ListaDeEnderecosDoModulo, value)) return;
                listaDeEnderecosDoModulo = value;
                OnPropertyChanged("ListaDeEnderecosDoModulo");
            }
        }

        public ObservableCollection<int> ListaDeEnderecoDoSaida
        {
            get => listaDeEnderecoDoSaida;
            set
            {
                if (Equals(ListaDeEnderecoDoSaida, value)) return;
                listaDeEnderecoDoSaida = value;
                OnPropertyChanged("ListaDeEnderecoDoSaida");
            }
        }

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;
        public ICommand BtnVoltar => this.comandoBtnVoltar;

        /// <summary>
        /// The public name is plural while the backing field holds one selected address; bindings
        /// must use the property name.
        /// </summary>
        public int EnderecosDoModulo
        {
            get => enderecosDoModulo; 
            set
            {
                if (enderecosDoModulo == value) return;
                enderecosDoModulo = value;
                OnPropertyChanged("EnderecosDoModulo");
            }
        }

        public int EnderecoDoSaida
        {
            get => enderecoDoSaida; 
            set
            {
                if (enderecoDoSaida == value) return;
                enderecoDoSaida = value;
                OnPropertyChanged("EnderecoDoSaida");
            }
        }

        public SprayerViewModel SprayerViewModel { get; }


        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        /// <summary>
        /// Confirm pops the screen just as back does, without reading either selected address.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }
    }
}
