/*
 * Backs a popup with no input or output whose three extra commands each open another screen. Each
 * such command sets its button state to Pressionado and pops this popup. It then creates the
 * target presenter from its factory on first use, caches it in a field, and pushes it with
 * NavigationController.RunAsync. Finally it calls Finish and restores the button to Normal and
 * UILivre to true. Back pops and finishes, confirm changes nothing, and Dispose releases the five
 * commands plus any presenters that were created.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp.Avisos;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp
{
    public class SistemaPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        /// <summary>
        /// These cached presenters are null until their button is first pressed; later presses
        /// reuse the same instance instead of calling the factory again.
        /// </summary>
        private PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void> configuracaoDeInstalacaoViewModel;
        private PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void> configurarVelocidadeSimulacaoStartViewModel;
        private PresenterBase<InformacaoDoSistemaViewModel, Void, Void> informacaoDoSistemaViewModel;

        private readonly SynchronizedCommand comandoBtnConfiguracaoDeInstalacao;
        private readonly SynchronizedCommand comandoBtnVelocidadeDeSimulacao;
        private readonly SynchronizedCommand comandoBtnInformacao;

        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        /// <summary>
        /// Factories injected through the constructor; each is called only while the matching
        /// cached presenter field is null.
        /// </summary>
        private readonly Factory<PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void>> fabricaConfiguracaoDeInstalacaoViewModel;
        private readonly Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>> fabricaConfigurarVelocidadeSimulacaoStartViewModel;
        private readonly Factory<PresenterBase<InformacaoDoSistemaViewModel, Void, Void>> fabricaInformacaoDoSistemaViewModel;

        /// <summary>
        /// Each button state is set to Pressionado when its command starts and back to Normal when
        /// it completes; before that it holds the enum's default value.
        /// </summary>
        private EstadosDoBotao estadoConfiguracao;
        private EstadosDoBotao estadoVelocidadeSimulacao;
        private EstadosDoBotao estadoInformacao;

        public SistemaPopUpViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
            Factory<PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void>> fabricaConfiguracaoDeInstalacaoViewModel,
            Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>> fabricaConfigurarVelocidadeSimulacaoStartViewModel,
            Factory<PresenterBase<InformacaoDoSistemaViewModel, Void, Void>> fabricaInformacaoDoSistemaViewModel)
            : base(bus, messageDialog, navigationController)
        {
            this.fabricaConfiguracaoDeInstalacaoViewModel = fabricaConfiguracaoDeInstalacaoViewModel;
            this.fabricaConfigurarVelocidadeSimulacaoStartViewModel = fabricaConfigurarVelocidadeSimulacaoStartViewModel;
            this.fabricaInformacaoDoSistemaViewModel = fabricaInformacaoDoSistemaViewModel;

            // Each command wraps one Task-returning method; back uses the private TaskVoltar,
            // which the TaskBtnVoltar override also calls.
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskVoltar);
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
            this.comandoBtnConfiguracaoDeInstalacao = new SynchronizedCommand(this.TaskBtnConfiguracaoDeInstalacao);
            this.comandoBtnVelocidadeDeSimulacao = new SynchronizedCommand(this.TaskBtnVelocidadeDeSimulacao);
            this.comandoBtnInformacao = new SynchronizedCommand(this.TaskBtnInformacao);
        }

        public override ICommand BtnVoltar => comandoBtnVoltar;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;


        /// <summary>
        /// Disposes the commands and then any cached presenters; the null-conditional calls skip
        /// presenters whose button was never pressed, and base.Dispose runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            comandoBtnConfirmar?.Dispose();
            comandoBtnVoltar?.Dispose();
            comandoBtnConfiguracaoDeInstalacao?.Dispose();
            comandoBtnVelocidadeDeSimulacao?.Dispose();
            comandoBtnInformacao?.Dispose();

            ((System.IDisposable)this.configuracaoDeInstalacaoViewModel)?.Dispose();
            ((System.IDisposable)this.configurarVelocidadeSimulacaoStartViewModel)?.Dispose();
            ((System.IDisposable)this.informacaoDoSistemaViewModel)?.Dispose();

            base.Dispose(disposing);
        }

        /// <inheritdoc />
        public override async void TaskBtnVoltar() => await TaskVoltar().WithSync();

        /// <inheritdoc />
        private async Task TaskVoltar()
        {
            // Back pops this popup and then calls Finish; no sub-screen presenter is created on
            // this path.
            UILivre = false;
            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
            UILivre = true;
        }

        public Task TaskBtnConfirmar()
        {
            // Confirm only toggles UILivre; it neither pops nor finishes.
            UILivre = false;
            UILivre = true;

            return Task.CompletedTask;
        }

        public ICommand BtnConfiguracaoDeInstalacao => comandoBtnConfiguracaoDeInstalacao;
        public ICommand BtnVelocidadeDeSimulacao => comandoBtnVelocidadeDeSimulacao;
        public ICommand BtnInformacao => comandoBtnInformacao;

        /// <inheritdoc />
        public EstadosDoBotao EstadoConfiguracao
        {
            get
            {
                return this.estadoConfiguracao;
            }
            set
            {
                // The equality check stops repeated writes, such as setting Normal when already
                // Normal, from raising a change notification.
                if (this.estadoConfiguracao != value)
                {
                    this.estadoConfiguracao = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <inheritdoc />
        public EstadosDoBotao EstadoVelocidadeSimulacao
        {
            get
            {
                return this.estadoVelocidadeSimulacao;
            }
            set
            {
                if (this.estadoVelocidadeSimulacao != value)
                {
                    this.estadoVelocidadeSimulacao = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <inheritdoc />
        public EstadosDoBotao EstadoInformacao
        {
            get
            {
                return this.estadoInformacao;
            }
            set
            {
                if (this.estadoInformacao != value)
                {
                    this.estadoInformacao = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <inheritdoc />
        public async Task TaskBtnConfiguracaoDeInstalacao()
        {
            // UILivre and the button state are set before the first await, so both take effect
            // before the popup starts closing.
            this.UILivre = false;
            this.EstadoConfiguracao = EstadosDoBotao.Pressionado;

            // Wait while popup is closed, after open configuration
            await NavigationController.PopAsync().ConfigureAwait(true);

            // The first press builds the presenter from the factory; a second press finds the
            // field already set and reuses it.
            if (this.configuracaoDeInstalacaoViewModel == null)
            {
                this.configuracaoDeInstalacaoViewModel = this.fabricaConfiguracaoDeInstalacaoViewModel.Create();
            }

            // RunAsync is awaited with Push, so Finish below waits for that call to complete;
            // ConfigureAwait(true) keeps the continuations on the captured context where the state
            // properties are written.
            await NavigationController.RunAsync(this.configuracaoDeInstalacaoViewModel,
                NavigationAction.Push).ConfigureAwait(true);

            // Confirm the changes and close popup
            await Finish(Void.Value).ConfigureAwait(true);

            // The button state and UILivre are restored only after the whole sequence; an
            // exception in any await leaves the button Pressionado and UILivre false.
            this.EstadoConfiguracao = EstadosDoBotao.Normal;
            this.UILivre = true;
        }

        /// <inheritdoc />
        public async Task TaskBtnVelocidadeDeSimulacao()
        {
            this.UILivre = false;
            // Same sequence as TaskBtnConfiguracaoDeInstalacao, using the
            // ConfigurarVelocidadeSimulacaoStartViewModel presenter, its factory and
            // EstadoVelocidadeSimulacao.
            this.EstadoVelocidadeSimulacao = EstadosDoBotao.Pressionado;

            // Wait while popup is closed, after open configuration
            await NavigationController.PopAsync().ConfigureAwait(true);

            // Created once through fabricaConfigurarVelocidadeSimulacaoStartViewModel and kept for
            // later presses.
            if (this.configurarVelocidadeSimulacaoStartViewModel == null)
            {
                this.configurarVelocidadeSimulacaoStartViewModel = this.fabricaConfigurarVelocidadeSimulacaoStartViewModel.Create();
            }

            await NavigationController.RunAsync(this.configurarVelocidadeSimulacaoStartViewModel,
                NavigationAction.Push).ConfigureAwait(true);

            // Confirm the changes and close popup
            await Finish(Void.Value).ConfigureAwait(true);

            this.EstadoVelocidadeSimulacao = EstadosDoBotao.Normal;
            this.UILivre = true;
        }

        /// <inheritdoc />
        public async Task TaskBtnInformacao()
        {
            this.UILivre = false;
            // Same sequence again, for InformacaoDoSistemaViewModel and EstadoInformacao.
            this.EstadoInformacao = EstadosDoBotao.Pressionado;

            // Wait while popup is closed, after open configuration
            await NavigationController.PopAsync().ConfigureAwait(true);

            // The cached informacaoDoSistemaViewModel field is also what Dispose releases, so only
            // an instance that was actually created gets disposed.
            if (this.informacaoDoSistemaViewModel == null)
            {
                this.informacaoDoSistemaViewModel = this.fabricaInformacaoDoSistemaViewModel.Create();
            }

            await NavigationController.RunAsync(this.informacaoDoSistemaViewModel,
                NavigationAction.Push).ConfigureAwait(true);

            // Confirm the changes and close popup
            await Finish(Void.Value).ConfigureAwait(true);

            this.EstadoInformacao = EstadosDoBotao.Normal;
            this.UILivre = true;
        }

        /// <inheritdoc />
        protected override Task OnRunStarting(Void input)
        {
            // UILivre is forced true at each run start, regardless of how the previous command
            // ended.
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
