/*
 * Drives a pop-up that offers three advanced-configuration screens plus back and confirm actions.
 * Every button is a SynchronizedCommand built with WaitPrevious over one of the async tasks below.
 * Each screen task follows the same order. It clears UILivre and marks its button Pressionado,
 * then pops the top of the navigation stack. It creates the target presenter from its factory on
 * first use and keeps it for later presses. It pushes that presenter through RunAsync and calls
 * Finish on this model. Finally it restores the button to Normal and sets UILivre. OnRunStarting
 * sets UILivre true when the pop-up starts running.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Solribex.Validation;
using Solribex.Maquina.Mensagens;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp
{
    public class ComandoAvancadoPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        /// <summary>
        /// There is one factory per target screen. Each is called only when its cached field below
        /// is still null, so at most once per instance.
        /// </summary>
        private readonly Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeControleViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeValvulaViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComandoViewModel;

        /// <summary>
        /// These fields start null and are filled lazily. After the first press, the same presenter
        /// is pushed again instead of a new one.
        /// </summary>
        private PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void> configuracaoAvancadaDeControleViewModel;
        private PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void> configuracaoAvancadaDeValvulaViewModel;
        private PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void> configuracaoDeEnderecoDoComandoViewModel;

        private readonly SynchronizedCommand comandoBtnControle;
        private readonly SynchronizedCommand comandoBtnValvula;
        private readonly SynchronizedCommand comandoBtnEndereco;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        public ComandoAvancadoPopUpViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeControleViewModel,
            Factory<PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeValvulaViewModel,
            Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComandoViewModel)
        : base(bus, messageDialog, navigationController)
        {
            this.fabricaConfiguracaoAvancadaDeControleViewModel = fabricaConfiguracaoAvancadaDeControleViewModel;
            this.fabricaConfiguracaoAvancadaDeValvulaViewModel = fabricaConfiguracaoAvancadaDeValvulaViewModel;
            this.fabricaConfiguracaoDeEnderecoDoComandoViewModel = fabricaConfiguracaoDeEnderecoDoComandoViewModel;

            // All five commands use the WaitPrevious behavior. The back command wraps TaskVoltar,
            // the same task TaskBtnVoltar awaits, so both routes run one code path.
            comandoBtnControle = new SynchronizedCommand(TaskBtnControle, SynchronizationBehavior.WaitPrevious);
            comandoBtnValvula = new SynchronizedCommand(TaskBtnValvula, SynchronizationBehavior.WaitPrevious);
            comandoBtnEndereco = new SynchronizedCommand(TaskBtnEndereco, SynchronizationBehavior.WaitPrevious);
            comandoBtnVoltar = new SynchronizedCommand(TaskVoltar, SynchronizationBehavior.WaitPrevious);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.WaitPrevious);
        }

        public ICommand BtnControle => comandoBtnControle;

        public ICommand BtnValvula => comandoBtnValvula;

        public ICommand BtnEndereco => comandoBtnEndereco;

        public override ICommand BtnVoltar => comandoBtnVoltar;

        public override ICommand BtnConfirmar => comandoBtnConfirmar;

        /// <summary>
        /// Visual state of the Controle button. The setter notifies only when the value differs, so
        /// the Pressionado and Normal assignments in TaskBtnControle each raise a notification when
        /// they change it.
        /// </summary>
        private EstadosDoBotao estadoControle;
        public EstadosDoBotao EstadoControle
        {
            get
            {
                return estadoControle;
            }
            set
            {
                if (estadoControle == value)
                {
                    return;
                }

                estadoControle = value;
                OnPropertyChanged(nameof(EstadoControle));
            }
        }

        private EstadosDoBotao estadoValvula;
        public EstadosDoBotao EstadoValvula
        {
            get
            {
                return estadoValvula;
            }
            set
            {
                if (estadoValvula == value)
                {
                    return;
                }

                estadoValvula = value;
                OnPropertyChanged(nameof(EstadoValvula));
            }
        }

        private EstadosDoBotao estadoEndereco;
        public EstadosDoBotao EstadoEndereco
        {
            get
            {
                return estadoEndereco;
            }
            set
            {
                if (estadoEndereco == value)
                {
                    return;
                }

                estadoEndereco = value;
                OnPropertyChanged(nameof(EstadoEndereco));
            }
        }

        /// <summary>
        /// UILivre goes false before the first await, so bindings see the model as busy for the
        /// whole sequence. The pop runs before the push, so the configuration screen is pushed
        /// after the top entry has been removed. If an awaited step throws, the remaining lines are
        /// skipped, leaving UILivre false and the button Pressionado.
        /// </summary>
        public async Task TaskBtnControle()
        {
            UILivre = false;
            EstadoControle = EstadosDoBotao.Pressionado;
            // ConfigureAwait(true) resumes on the captured context, so the property setters after
            // each await raise their notifications there.
            await NavigationController.PopAsync().ConfigureAwait(true);
            if (configuracaoAvancadaDeControleViewModel == null)
            {
                configuracaoAvancadaDeControleViewModel = fabricaConfiguracaoAvancadaDeControleViewModel.Create();
            }

            await NavigationController
                .RunAsync(configuracaoAvancadaDeControleViewModel, NavigationAction.Push)
                .ConfigureAwait(true);
            // Finish runs only after the push has completed, ending this model with Void.Value as
            // its result.
            await Finish(Void.Value).ConfigureAwait(true);
            EstadoControle = EstadosDoBotao.Normal;
            UILivre = true;
        }

        /// <summary>
        /// Same sequence as TaskBtnControle, using the valve factory, its cached field and
        /// EstadoValvula.
        /// </summary>
        public async Task TaskBtnValvula()
        {
            UILivre = false;
            EstadoValvula = EstadosDoBotao.Pressionado;
            await NavigationController.PopAsync().ConfigureAwait(true);
            if (configuracaoAvancadaDeValvulaViewModel == null)
            {
                configuracaoAvancadaDeValvulaViewModel = fabricaConfiguracaoAvancadaDeValvulaViewModel.Create();
            }

            await NavigationController
                .RunAsync(configuracaoAvancadaDeValvulaViewModel, NavigationAction.Push)
                .ConfigureAwait(true);
            await Finish(Void.Value).ConfigureAwait(true);
            EstadoValvula = EstadosDoBotao.Normal;
            UILivre = true;
        }

        /// <summary>
        /// Same sequence again for the address screen, its cached field and EstadoEndereco.
        /// </summary>
        public async Task TaskBtnEndereco()
        {
            UILivre = false;
            EstadoEndereco = EstadosDoBotao.Pressionado;
            await NavigationController.PopAsync().ConfigureAwait(true);
            if (configuracaoDeEnderecoDoComandoViewModel == null)
            {
                configuracaoDeEnderecoDoComandoViewModel = fabricaConfiguracaoDeEnderecoDoComandoViewModel.Create();
            }

            await NavigationController
                .RunAsync(configuracaoDeEnderecoDoComandoViewModel, NavigationAction.Push)
                .ConfigureAwait(true);
            await Finish(Void.Value).ConfigureAwait(true);
            EstadoEndereco = EstadosDoBotao.Normal;
            UILivre = true;
        }

        /// <summary>
        /// Declared async void to match the abstract base signature, so callers cannot await it.
        /// The awaitable route to the same work is the command held in comandoBtnVoltar.
        /// </summary>
        public override async void TaskBtnVoltar()
        {
            await TaskVoltar().WithSync();
        }

        /// <summary>
        /// Back path with no button state: pop the top entry, finish this model with Void.Value,
        /// then set UILivre again.
        /// </summary>
        private async Task TaskVoltar()
        {
            UILivre = false;
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
            UILivre = true;
        }

        /// <summary>
        /// Completes synchronously with UILivre ending true. When it was already true, both
        /// assignments pass the equality guard and raise two notifications.
        /// </summary>
        public Task TaskBtnConfirmar()
        {
            UILivre = false;
            UILivre = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sets UILivre before delegating, so the flag is already true when the base start logic
        /// runs.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
