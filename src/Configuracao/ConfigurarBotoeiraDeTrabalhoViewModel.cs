/*
 * Backs a screen with settings for a button panel: a power flag, a selected panel type and a value
 * selected from a list of twelve consecutive integers. Each property raises a change notification
 * only when its value actually changes. Four commands drive the screen. One flips the power flag,
 * and one pushes a system-notice screen with a two-part message about inverting the sensor
 * reading. Confirm and back each only pop this view model off the navigation stack.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Traducao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    /// <summary>
    /// Classe para apresentacao da ViewModel configurar Botoeira de Trabalho
    /// </summary>
    public class ConfigurarBotoeiraDeTrabalhoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        #region Fields Factory

        /// <summary>
        /// Called once per run of the sensor-inversion command, so every press pushes a freshly
        /// created notice presenter rather than a cached one.
        /// </summary>
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;
        #endregion

        #region Fields Command
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnAvisoInverterLeituraDoSensorPopUp;
        private readonly SynchronizedCommand comandoBtnConfiguracaoPower;
        #endregion Fields

        #region Fields private
        private bool aplicacaoLigada;
        private TipoDeBotoeira tipoDeBotoeiraSelecionada;
        private EstadosDoBotao estadoBtnavisoInverterLeituraDoSensor;
        private int enderecoSelecionado;

        #endregion Fields

        #region Constructors

        public ConfigurarBotoeiraDeTrabalhoViewModel(Bus bus,
            MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel,
            Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter
            )
            : base(bus, messageDialog, navigationController)
        {
            SprayerViewModel = sprayerViewModel;
            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter;
            aplicacaoLigada = false;
            EstadoBtnavisoInverterLeituraDoSensor = EstadosDoBotao.Normal;
            ListaDeEndereco = new ObservableCollection<int>();
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.WaitCompletion);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.WaitCompletion);
            comandoBtnAvisoInverterLeituraDoSensorPopUp = new SynchronizedCommand(TaskAvisoInverterLeituraDoSensorPopUp, SynchronizationBehavior.WaitCompletion);
            comandoBtnConfiguracaoPower = new SynchronizedCommand(TaskBtnConfiguracaoPower, SynchronizationBehavior.WaitCompletion);
            tipoDeBotoeiraSelecionada = TipoDeBotoeira.Switch;
            // The starting selection equals the first value the loop below adds, so the bound
            // selection matches an item in ListaDeEndereco from the start.
            enderecoSelecionado = 215496;
            var quantidadeEndereco = 12;
            // Adds quantidadeEndereco consecutive integers beginning at the starting selection;
            // for example it adds 215496, 215497 and so on up to 215507, stopping when i reaches
            // 215508.
            for (int i = 215496; i < (215496 + quantidadeEndereco); i++)
            {
                ListaDeEndereco.Add(i);
            }

        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Getter-only, so the collection instance is fixed at construction; bound views follow it
        /// through the collection's own change events rather than a property notification.
        /// </summary>
        public ObservableCollection<int> ListaDeEndereco { get; }
        public bool AplicacaoLigada
        {
            get { return aplicacaoLigada; }
            set
            {
                // Assigning the current value returns early, so no redundant notification reaches
                // the view.
                if (aplicacaoLigada == value) return;
                aplicacaoLigada = value;

                // The property name is given as a string literal here, so renaming the property
                // also means editing this text, unlike the nameof calls used elsewhere.
                OnPropertyChanged("AplicacaoLigada");
            }
        }


        public TipoDeBotoeira TipoDeBotoeiraSelecionada
        {
            get { return tipoDeBotoeiraSelecionada; }
            set
            {
                if (tipoDeBotoeiraSelecionada == value) return;
                tipoDeBotoeiraSelecionada = value;
                OnPropertyChanged("TipoDeBotoeiraSelecionada");
            }
        }

        public int EnderecoSelecionado
        {
            get { return enderecoSelecionado; }
            set
            {
                if (enderecoSelecionado == value) return;
                enderecoSelecionado = value;
                OnPropertyChanged("EnderecoSelecionado");
            }
        }


        #endregion Properties

        #region Commands

        public ICommand BtnConfiguracaoPower => comandoBtnConfiguracaoPower;
        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => comandoBtnVoltar;

        #endregion Commands

        #region Properties Navigation
        public EstadosDoBotao EstadoBtnavisoInverterLeituraDoSensor
        {
            get { return estadoBtnavisoInverterLeituraDoSensor; }
            set
            {
                if (estadoBtnavisoInverterLeituraDoSensor != value)
                {
                    estadoBtnavisoInverterLeituraDoSensor = value;
                    OnPropertyChanged(nameof(EstadoBtnavisoInverterLeituraDoSensor));
                }
            }
        }

        /// <summary>
        /// This is the only command here that leads to another screen; it is named with a different
        /// pattern from the Btn-prefixed commands above.
        /// </summary>
        public ICommand ComandoAvisoInverterLeituraDoSensorPopUp => comandoBtnAvisoInverterLeituraDoSensorPopUp;
        #endregion

        public SprayerViewModel SprayerViewModel { get; }

        #region Methods

        /// <summary>
        /// Awaits the push, so the command does not complete until the navigation call returns. The
        /// three line breaks and the second text are passed as separate format arguments, so the
        /// format string in Linha1 decides where each one appears in the message.
        /// </summary>
        private async Task TaskAvisoInverterLeituraDoSensorPopUp()
        {

            var avisoSistemaPresenter = fabricaAvisoSistemaPresenter.Create();

            // Aguarda a apresentação da tela de aviso do sistema
            await NavigationController.PushAsync(avisoSistemaPresenter,
                new EntradaAvisoSistema(TipoAvisoSistema.Sucesso,
                ListaTextos.AvisoInverterLeituraDoSensorPopUpTitulo,
                string.Format(CultureInfo.CurrentCulture, 
                ListaTextos.AvisoInverterLeituraDoSensorPopUpLinha1, 
                "\n\n\n", 
                ListaTextos.AvisoInverterLeituraDoSensorPopUpLinha2)));

        }

        public Task TaskBtnConfiguracaoPower()
        {
            // Goes through the property so the change notification fires; for example the first
            // press turns false into true and the second press turns it back to false.
            AplicacaoLigada = !AplicacaoLigada;

            // All work is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }
        /// <summary>
        /// Nothing to prepare on start; the constructor sets up all state and the list.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Pops this view model; the selections held here are not passed on by this method.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync(this);
        }
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this);
        }
        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
        #endregion Methods
    }
}
