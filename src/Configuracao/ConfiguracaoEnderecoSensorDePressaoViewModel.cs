/*
 * Backs a screen for choosing a pressure-sensor module address and an output address from two
 * bindable lists. The constructor fills each list with twelve consecutive integers and preselects
 * the first value of each. The selected-value properties raise PropertyChanged when the view
 * changes them. Confirm and back both only pop this presenter from the NavigationController, so
 * the selections stay in this instance's properties.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    public class ConfiguracaoEnderecoSensorDePressaoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        private int enderecoModuloSelecionado;
        private ObservableCollection<int> listaDeEnderecosModulo;

        private int enderecoSaidaSelecionado;
        private ObservableCollection<int> listaDeEnderecosSaida;


        public ConfiguracaoEnderecoSensorDePressaoViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            enderecoModuloSelecionado = 0;
            enderecoSaidaSelecionado = 0;
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Ignore, true);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Ignore, true);

            // Assigned through the property, so PropertyChanged is raised. The loop then adds
            // 2548791 through 2548802, because i runs while it is below 2548791 + 12, which gives
            // twelve values.
            ListaDeEnderecosModulo = new ObservableCollection<int>();
            for (int i = 2548791; i < 2548791 + 12; i++)
            {
                ListaDeEnderecosModulo.Add(i);
            }
            // Set on the field, not the property, so no notification is raised; this preselects
            // the first entry of the list.
            enderecoModuloSelecionado = 2548791;

            ListaDeEnderecosSaida = new ObservableCollection<int>();
            // Same pattern for the output list: twelve values, 548 through 559, with 548
            // preselected below.
            for (int i = 548; i < 548 + 12; i++)
            {
                ListaDeEnderecosSaida.Add(i);
            }
            enderecoSaidaSelecionado = 548;
        }

        public ObservableCollection<int> ListaDeEnderecosModulo
        {
            get => listaDeEnderecosModulo;
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check: a
                // new collection holding the same items still replaces the old one and notifies.
                if (Equals(ListaDeEnderecosModulo, value)) return;
                listaDeEnderecosModulo = value;
                OnPropertyChanged(nameof(ListaDeEnderecosModulo));
            }
        }

        public ObservableCollection<int> ListaDeEnderecosSaida
        {
            get => listaDeEnderecosSaida;
            set
            {
                if (Equals(ListaDeEnderecosSaida, value)) return;
                listaDeEnderecosSaida = value;
                OnPropertyChanged(nameof(ListaDeEnderecosSaida));
            }
        }

        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => comandoBtnVoltar;

        public int EnderecoModuloSelecionado
        {
            get => enderecoModuloSelecionado;
            set
            {
                // Returns early on an unchanged value, so the view gets no redundant notification;
                // EnderecoSaidaSelecionado uses the same guard.
                if (enderecoModuloSelecionado == value) return;
                enderecoModuloSelecionado = value;
                OnPropertyChanged(nameof(EnderecoModuloSelecionado));
            }
        }

        public int EnderecoSaidaSelecionado
        {
            get => enderecoSaidaSelecionado;
            set
            {
                if (enderecoSaidaSelecionado == value) return;
                enderecoSaidaSelecionado = value;
                OnPropertyChanged(nameof(EnderecoSaidaSelecionado));
            }
        }

        /// <summary>
        /// Both handlers only pop this presenter; the chosen addresses remain in
        /// EnderecoModuloSelecionado and EnderecoSaidaSelecionado.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        /// <summary>
        /// No setup or teardown is needed, so both hooks return an already completed task.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
    }
}
