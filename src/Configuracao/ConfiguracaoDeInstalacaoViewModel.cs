/*
 * Backs an installation-settings screen that works as a hub: four buttons each open a child
 * configuration screen, and two more close this one. Child presenters come from injected
 * factories. Each is built on the first press of its button, cached in a field, and pushed onto
 * the shared NavigationController, and later presses push the same cached instance again. Confirm
 * and back both only pop this presenter. Four check-box flags start true and notify bindings
 * through the base class's OnPropertyChanged, while the sprayer view model and sprayer
 * configuration are exposed read-only for binding.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Presentation.View;
using Solribex.Infraestrutura.Dependency;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    /// <summary>
    /// The first Void matches the input type of OnRunStarting, so the screen is started without any
    /// data.
    /// </summary>
    public class ConfiguracaoDeInstalacaoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        /// <summary>
        /// Factories for the four child presenters; each is called only while its matching cached
        /// field below is still null.
        /// </summary>
        private readonly Factory<PresenterBase<ConfigurarGuiaDeNavegacaoViewModel, Void, Void>>
            fabricaConfigurarGuiaDeNavegacaoViewModel;

        private readonly Factory<PresenterBase<ConfigurarBotoeiraDeTrabalhoViewModel, Void, Void>>
            fabricaConfigurarBotoeiraDeTrabalhoViewModel;

        private readonly Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>>
            fabricaConfigurarVelocidadeSimulacaoStartViewModel;

        private readonly Factory<PresenterBase<ConfigurarProdutoViewModel, Void, Void>>
            fabricaConfigurarProdutoViewModel;

        /// <summary>
        /// Cached child presenters, null until the matching button is first pressed; nothing here
        /// resets them, so every later press pushes the same instance.
        /// </summary>
        private PresenterBase<ConfigurarGuiaDeNavegacaoViewModel, Void, Void> configurarGuiaDeNavegacaoViewModel;
        private PresenterBase<ConfigurarBotoeiraDeTrabalhoViewModel, Void, Void> configurarBotoeiraDeTrabalhoViewModel;

        private PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>
            configurarVelocidadeSimulacaoStartViewModel;
        
        private PresenterBase<ConfigurarProdutoViewModel, Void, Void> configurarProdutoViewModel;

        /// <summary>
        /// One command per button, each wrapping a Task handler below in SynchronizedCommand with
        /// SynchronizationBehavior.Ignore; the getters further down expose them as ICommand for
        /// binding.
        /// </summary>
        private readonly SynchronizedCommand comandoBtnConfigurarGuiaDeNavegacao;
        private readonly SynchronizedCommand comandoBtnConfigurarBotoeiraDeTrabalho;
        private readonly SynchronizedCommand comandoBtnSimularVelocidadeNoStart;
        private readonly SynchronizedCommand comandoBtnProduto;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        private bool guiaDeNavegacaoCheckBox;
        private bool pilotoAutomaticoCheckBox;
        private bool botoeiraDeTrabalhoCheckBox;
        private bool simularVelocidadeNoStartCheckBox;
        /// <summary>
        /// Unlike the other button commands, this one is not built in the constructor; it stays
        /// null until BtnPilotoAutomatico is assigned.
        /// </summary>
        private ICommand btnPilotoAutomatico;

        /// <summary>
        /// Stores the collaborators and factories without calling any factory, so no child
        /// presenter exists until its button is pressed.
        /// </summary>
        public ConfiguracaoDeInstalacaoViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel,
            Factory<PresenterBase<ConfigurarGuiaDeNavegacaoViewModel, Void, Void>> fabricaConfigurarGuiaDeNavegacaoViewModel,
            Factory<PresenterBase<ConfigurarBotoeiraDeTrabalhoViewModel, Void, Void>> fabricaConfigurarBotoeiraDeTrabalhoViewModel,
            Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>>
                fabricaConfigurarVelocidadeSimulacaoStartViewModel,
            Factory<PresenterBase<ConfigurarProdutoViewModel, Void, Void>> fabricaConfigurarProdutoViewModel,ConfiguracaoSprayer configuracaoSprayer) : base(bus,
            messageDialog, navigationController)
        {
            
            SprayerViewModel = sprayerViewModel;
            this.fabricaConfigurarGuiaDeNavegacaoViewModel = fabricaConfigurarGuiaDeNavegacaoViewModel;
            this.fabricaConfigurarBotoeiraDeTrabalhoViewModel = fabricaConfigurarBotoeiraDeTrabalhoViewModel;
            this.fabricaConfigurarVelocidadeSimulacaoStartViewModel =
                fabricaConfigurarVelocidadeSimulacaoStartViewModel;
            this.fabricaConfigurarProdutoViewModel = fabricaConfigurarProdutoViewModel;
            ConfiguracaoSprayer = configuracaoSprayer;

            // Set through the properties rather than the fields, so each raises PropertyChanged:
            // the fields start false, and true differs from that, so it passes the equality guard.
            GuiaDeNavegacaoCheckBox = true;
            PilotoAutomaticoCheckBox = true;
            BotoeiraDeTrabalhoCheckBox = true;
            SimularVelocidadeNoStartCheckBox = true;

            comandoBtnConfigurarGuiaDeNavegacao = new SynchronizedCommand(TaskBtnConfigurarGuiaDeNavegacao, SynchronizationBehavior.Ignore, true);
            comandoBtnConfigurarBotoeiraDeTrabalho = new SynchronizedCommand(TaskBtnConfigurarBotoeiraDeTrabalho, SynchronizationBehavior.Ignore, true);
            comandoBtnSimularVelocidadeNoStart = new SynchronizedCommand(TaskBtnSimularVelocidadeNoStart, SynchronizationBehavior.Ignore, true);
            comandoBtnProduto = new SynchronizedCommand(TaskBtnProduto, SynchronizationBehavior.Ignore, true);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Ignore, true);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Ignore, true);
        }

        public bool GuiaDeNavegacaoCheckBox
        {
            get => guiaDeNavegacaoCheckBox;
            set
            {
                // Returns early when the value is unchanged, so bindings get no redundant
                // notification; the other three check-box setters use the same guard.
                if (guiaDeNavegacaoCheckBox == value) return;
                guiaDeNavegacaoCheckBox = value;
                OnPropertyChanged(nameof(GuiaDeNavegacaoCheckBox));
            }
        }

        public bool PilotoAutomaticoCheckBox
        {
            get => pilotoAutomaticoCheckBox;
            set
            {
                if (pilotoAutomaticoCheckBox == value) return;
                pilotoAutomaticoCheckBox = value;
                OnPropertyChanged(nameof(PilotoAutomaticoCheckBox));
            }
        }

        public bool BotoeiraDeTrabalhoCheckBox
        {
            get => botoeiraDeTrabalhoCheckBox;
            set
            {
                if (botoeiraDeTrabalhoCheckBox == value) return;
                botoeiraDeTrabalhoCheckBox = value;
                OnPropertyChanged(nameof(BotoeiraDeTrabalhoCheckBox));
            }
        }

        public bool SimularVelocidadeNoStartCheckBox
        {
            get => simularVelocidadeNoStartCheckBox;
            set
            {
                if (simularVelocidadeNoStartCheckBox == value) return;
                simularVelocidadeNoStartCheckBox = value;
                OnPropertyChanged(nameof(SimularVelocidadeNoStartCheckBox));
            }
        }

        public ICommand BtnConfigurarGuiaDeNavegacao => comandoBtnConfigurarGuiaDeNavegacao;

        public ICommand BtnConfigurarBotoeiraDeTrabalho => comandoBtnConfigurarBotoeiraDeTrabalho;

        public ICommand BtnSimularVelocidadeNoStart => comandoBtnSimularVelocidadeNoStart;

        public ICommand BtnProduto => comandoBtnProduto;

        public ICommand BtnConfirmar => comandoBtnConfirmar;

        public ICommand BtnVoltar => comandoBtnVoltar;

        /// <summary>
        /// Settable and notifying, unlike the read-only commands above, so a replacement command
        /// reaches the view through PropertyChanged; static Equals compares by reference unless the
        /// command type overrides Equals.
        /// </summary>
        public ICommand BtnPilotoAutomatico
        {
            get => btnPilotoAutomatico;
            set
            {
                if (Equals(btnPilotoAutomatico, value)) return;
                btnPilotoAutomatico = value;
                OnPropertyChanged(nameof(BtnPilotoAutomatico));
            }
        }

        /// <summary>
        /// Both are assigned once in the constructor and exposed read-only for binding.
        /// </summary>
        public SprayerViewModel SprayerViewModel { get; }
        public ConfiguracaoSprayer ConfiguracaoSprayer { get; }

        /// <summary>
        /// Creates the navigation-guide presenter on first use, then pushes it. Example: on the
        /// first press the field is null, so Create runs and the result is stored; on the second
        /// press the field is set, so the stored instance is pushed again. ConfigureAwait(true)
        /// resumes on the captured context, such as the UI thread that ran the command.
        /// </summary>
        public async Task TaskBtnConfigurarGuiaDeNavegacao()
        {
            if (configurarGuiaDeNavegacaoViewModel == null)
            {
                configurarGuiaDeNavegacaoViewModel = fabricaConfigurarGuiaDeNavegacaoViewModel.Create();
            }
            await NavigationController.PushAsync<ConfigurarGuiaDeNavegacaoViewModel>(configurarGuiaDeNavegacaoViewModel).ConfigureAwait(true);
        }
        
        /// <summary>
        /// Same create-once-then-push flow, for the ConfigurarBotoeiraDeTrabalhoViewModel
        /// presenter.
        /// </summary>
        public async Task TaskBtnConfigurarBotoeiraDeTrabalho()
        {
            if (configurarBotoeiraDeTrabalhoViewModel == null)
            {
                configurarBotoeiraDeTrabalhoViewModel = fabricaConfigurarBotoeiraDeTrabalhoViewModel.Create();
            }
            await NavigationController.PushAsync<ConfigurarBotoeiraDeTrabalhoViewModel>(configurarBotoeiraDeTrabalhoViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Same create-once-then-push flow, for the ConfigurarVelocidadeSimulacaoStartViewModel
        /// presenter.
        /// </summary>
        public async Task TaskBtnSimularVelocidadeNoStart()
        {
            if (configurarVelocidadeSimulacaoStartViewModel == null)
            {
                configurarVelocidadeSimulacaoStartViewModel = fabricaConfigurarVelocidadeSimulacaoStartViewModel.Create();
            }
            await NavigationController.PushAsync<ConfigurarVelocidadeSimulacaoStartViewModel>(configurarVelocidadeSimulacaoStartViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Same create-once-then-push flow, for the ConfigurarProdutoViewModel presenter.
        /// </summary>
        public async Task TaskBtnProduto()
        {
            if (configurarProdutoViewModel == null)
            {
                configurarProdutoViewModel = fabricaConfigurarProdutoViewModel.Create();
            }
            await NavigationController.PushAsync<ConfigurarProdutoViewModel>(configurarProdutoViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Pops this presenter off the NavigationController, the same action as TaskBtnVoltar; it
        /// is private, so it runs only through BtnConfirmar.
        /// </summary>
        async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }
        /// <summary>
        /// Back handler, run only through BtnVoltar.
        /// </summary>
        async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        /// <summary>
        /// No setup is needed when the run starts, so the hook returns an already completed task.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Likewise, nothing needs to be done when the run finishes.
        /// </summary>
        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
    }
}
