/*
 * A menu screen that opens five sub-screens and then returns to the screen before it. Navigation
 * starts it with a SessaoDoDispositivo. OnRunStarting rejects a null one and stores it, and only
 * the DoseTeoricaViewModel screen is pushed with that session; the other four get no input. Each
 * sub-screen presenter is built by its injected factory on the first press of its button and
 * cached in a field, so later presses push the same object again. The view reaches every action
 * through the ICommand properties, and Confirm and Back both pop this screen.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Teste
{
    public class TesteDeCalibracaoDoComandoInformacaoViewModel : ModeloApresentacaoBase<SessaoDoDispositivo, Void>
    {
        /// <summary>
        /// Factories for the five sub-screen presenters. Each one is called at most once, by its
        /// button method, while the matching cached field below is still null.
        /// </summary>
        private readonly Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComandoViewModel;
        private readonly Factory<PresenterBase<DoseTeoricaViewModel, SessaoDoDispositivo, Void>> fabricaDoseTeoricaViewModel;
        private readonly Factory<PresenterBase<LarguraDasSecoesViewModel, Void, Void>> fabricaLarguraDasSecoesViewModel;
        private readonly Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>> fabricaConfigurarVelocidadeSimulacaoStartViewModel;
        private readonly Factory<PresenterBase<TesteDeCalibracaoDoComandoViewModel, Void, Void>> fabricaTesteDeCalibracaoDoComandoViewModel;

        /// <summary>
        /// Cached presenters. They stay null until their button is first pressed, and after that
        /// the same object is pushed on every press instead of a new one.
        /// </summary>
        private PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void> pulsosFluxometroDoComandoViewModel;
        private PresenterBase<DoseTeoricaViewModel, SessaoDoDispositivo, Void> doseTeoricaViewModel;
        private PresenterBase<LarguraDasSecoesViewModel, Void, Void> larguraDasSecoesViewModel;
        private PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void> configurarVelocidadeSimulacaoStartViewModel;
        private PresenterBase<TesteDeCalibracaoDoComandoViewModel, Void, Void> testeDeCalibracaoDoComandoViewModel;

        /// <summary>
        /// Commands built once in the constructor and exposed read-only through the Btn properties.
        /// Each wraps one Task method of this class.
        /// </summary>
        readonly SynchronizedCommand comandoBtnPulsosDoFluxometro;
        readonly SynchronizedCommand comandoBtnDoseTeorica;
        readonly SynchronizedCommand comandoBtnLarguraDasSecoes;
        readonly SynchronizedCommand comandoBtnVelocidadeDeSimulacao;
        readonly SynchronizedCommand comandoBtnTesteDeCalibracao;
        readonly SynchronizedCommand comandoBtnVoltar;
        readonly SynchronizedCommand comandoBtnConfirmar;

        /// <summary>
        /// Holds the session given to OnRunStarting. Until the screen is started it is null, so
        /// TaskBtnDoseTeorica depends on OnRunStarting having run first.
        /// </summary>
        private SessaoDoDispositivo sessaoDoDispositivo;

        public TesteDeCalibracaoDoComandoInformacaoViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
                                                             SprayerViewModel sprayerViewModel,
                                                             Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComandoViewModel,
                                                             Factory<PresenterBase<DoseTeoricaViewModel, SessaoDoDispositivo, Void>> fabricaDoseTeoricaViewModel,
                                                             Factory<PresenterBase<LarguraDasSecoesViewModel, Void, Void>> fabricaLarguraDasSecoesViewModel,
                                                             Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>> fabricaConfigurarVelocidadeSimulacaoStartViewModel,
                                                             Factory<PresenterBase<TesteDeCalibracaoDoComandoViewModel, Void, Void>> fabricaTesteDeCalibracaoDoComandoViewModel)
            : base(bus, messageDialog, navigationController)
        {
            // Kept only to be exposed through the SprayerViewModel property; no method in this
            // class reads it.
            this.SprayerViewModel = sprayerViewModel;
            this.fabricaPulsosFluxometroDoComandoViewModel = fabricaPulsosFluxometroDoComandoViewModel;
            this.fabricaDoseTeoricaViewModel = fabricaDoseTeoricaViewModel;
            this.fabricaLarguraDasSecoesViewModel = fabricaLarguraDasSecoesViewModel;
            this.fabricaConfigurarVelocidadeSimulacaoStartViewModel = fabricaConfigurarVelocidadeSimulacaoStartViewModel;
            this.fabricaTesteDeCalibracaoDoComandoViewModel = fabricaTesteDeCalibracaoDoComandoViewModel;

            // Method groups bind each command to its Task method. TaskBtnConfirmar and
            // TaskBtnVoltar are private, so the view can reach them only through these commands.
            this.comandoBtnPulsosDoFluxometro = new SynchronizedCommand(TaskBtnPulsosDoFluxometro);
            this.comandoBtnDoseTeorica = new SynchronizedCommand(TaskBtnDoseTeorica);
            this.comandoBtnLarguraDasSecoes = new SynchronizedCommand(TaskBtnLarguraDasSecoes);
            this.comandoBtnVelocidadeDeSimulacao = new SynchronizedCommand(TaskBtnVelocidadeDeSimulacao);
            this.comandoBtnTesteDeCalibracao = new SynchronizedCommand(TaskBtnTesteDeCalibracao);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            this.comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
        }

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public ICommand BtnVoltar => this.comandoBtnVoltar;

        public ICommand BtnPulsosDoFluxometro => this.comandoBtnPulsosDoFluxometro;

        public ICommand BtnDoseTeorica => this.comandoBtnDoseTeorica;

        public ICommand BtnLarguraDasSecoes => this.comandoBtnLarguraDasSecoes;

        public ICommand BtnVelocidadeDeSimulacao => this.comandoBtnVelocidadeDeSimulacao;

        public ICommand BtnTesteDeCalibracao => this.comandoBtnTesteDeCalibracao;

        public SprayerViewModel SprayerViewModel { get; }

        protected override Task OnRunStarting(SessaoDoDispositivo input)
        {
            // Fails at start on a null session, before it is stored and later handed to the dose
            // screen.
            Solribex.Validation.Requires.NotNull(input, nameof(input));

            sessaoDoDispositivo = input;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Nothing is cleared here. The cached presenters and the stored session remain on the
        /// instance, and a later OnRunStarting replaces only the session.
        /// </summary>
        protected override Task OnRunFinishing()
        {

            return Task.CompletedTask;
        }

        /// <summary>
        /// Lazy create-then-push: the null check lets the factory run only on the first press.
        /// ConfigureAwait(true) resumes on the captured context once the push task completes.
        /// </summary>
        public async Task TaskBtnPulsosDoFluxometro()
        {
            if (this.pulsosFluxometroDoComandoViewModel == null)
                this.pulsosFluxometroDoComandoViewModel = fabricaPulsosFluxometroDoComandoViewModel.Create();
            await this.NavigationController.PushAsync(this.pulsosFluxometroDoComandoViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// The only sub-screen that receives input. It is pushed with the session stored by
        /// OnRunStarting, which matches the SessaoDoDispositivo input type of its presenter.
        /// </summary>
        public async Task TaskBtnDoseTeorica()
        {
            if (this.doseTeoricaViewModel == null)
                this.doseTeoricaViewModel = fabricaDoseTeoricaViewModel.Create();
            await this.NavigationController.PushAsync(this.doseTeoricaViewModel, sessaoDoDispositivo).ConfigureAwait(true);
        }

        /// <summary>
        /// Same lazy pattern as the flowmeter button, pushed without input.
        /// </summary>
        public async Task TaskBtnLarguraDasSecoes()
        {
            if (this.larguraDasSecoesViewModel == null)
                this.larguraDasSecoesViewModel = fabricaLarguraDasSecoesViewModel.Create();
            await this.NavigationController.PushAsync(this.larguraDasSecoesViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Same lazy pattern, pushed without input.
        /// </summary>
        public async Task TaskBtnVelocidadeDeSimulacao()
        {
            if (this.configurarVelocidadeSimulacaoStartViewModel == null)
                this.configurarVelocidadeSimulacaoStartViewModel = fabricaConfigurarVelocidadeSimulacaoStartViewModel.Create();
            await this.NavigationController.PushAsync(this.configurarVelocidadeSimulacaoStartViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the calibration test screen defined in TesteDeCalibracaoDoComandoViewModel,
        /// reusing the cached presenter after the first press.
        /// </summary>
        public async Task TaskBtnTesteDeCalibracao()
        {
            if (this.testeDeCalibracaoDoComandoViewModel == null)
                this.testeDeCalibracaoDoComandoViewModel = fabricaTesteDeCalibracaoDoComandoViewModel.Create();
            await this.NavigationController.PushAsync(this.testeDeCalibracaoDoComandoViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Confirm pops this screen exactly the way Back does, with SessaoDoDispositivo as the
        /// pop's type argument.
        /// </summary>
        async Task TaskBtnConfirmar()
        {
            await this.NavigationController.PopAsync<SessaoDoDispositivo>(this).WithSync();
        }

        async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync<SessaoDoDispositivo>(this).WithSync();
        }
    }
}
