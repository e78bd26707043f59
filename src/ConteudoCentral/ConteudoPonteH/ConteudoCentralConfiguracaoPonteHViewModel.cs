/*
 * Provides the screen model for the ConteudoPonteH configuration content. Each public command,
 * when run, opens one sub-screen by pushing a presenter onto the navigation stack through the
 * injected NavigationController. Presenters come from injected factories and are created lazily on
 * the first press of their command. Each is cached in a private field and pushed again on later
 * presses, so each sub-screen keeps one instance for the life of this object. The pressure-sensor
 * zeroing warning is the exception: it builds a new dialog presenter at each press and, unless the
 * user answers no, raises a change notification. Dispose releases three of the commands and every
 * cached presenter.
 */
namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPonteH
{
    using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
    using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Traducao;
    using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Acionamento;
    using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
    using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao;
    using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
    using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Teste;
    using Solribex.Framework.Aplicacao.Messaging;
    using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
    using Solribex.Presentation.View;
    using Solribex.Presentation.View.Components.Seletor;
    using Solribex.Presentation.View.UseCase;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using AvisoSistema = Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;

    /// <summary>
    /// Implements INotifyPropertyChanged for the single notification raised after the zeroing
    /// warning, and IDisposable so the cached presenters and some commands can be released with the
    /// screen.
    /// </summary>
    public class ConteudoCentralConfiguracaoPonteHViewModel : IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged, System.IDisposable
    {
        // Propriedades das respectivas views referentes a gerenciamento de configurações do equipamento.

        #region Campos Propriedades

        public ConteudoCentralConfiguracaoPonteHViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,

            Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>> fabricaInerciaDoCorteDasSecoesViewModel,
            Factory<PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>> fabricaEnderecoDaEletronicaViewModel,
            Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>> fabricaConfiguracaoSensorPressaoViewModel,
            Factory<PresenterBase<ConfigurarTanqueViewModel, Void, Void>> fabricaConfigurarTanqueViewModel,
            Factory<PresenterBase<InformacaoDoGpsViewModel, Void, Void>> fabricaInformacaoDoGpsViewModel,
            Factory<PresenterBase<ConfiguracaoGpsSprayerViewModel, Void, Void>> fabricaConfiguracaoDoGpsViewModel,
            Factory<PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void>> fabricaConfiguracaoDeInstalacaoViewModel,
            Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComandoViewModel,
            Factory<PresenterBase<TesteDeCalibracaoDoComandoInformacaoViewModel, Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados.SessaoDoDispositivo, Void>> fabricaTesteDeCalibracaoDoComandoInformacaoViewModel,
            Factory<PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void>> fabricaAcionamentoManualDoComandoViewModel,
            Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeControleViewModel,
            Factory<PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeValvulaViewModel,
            Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComandoViewModel,
            Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>> fabricaConfigurarVelocidadeSimulacaoStartViewModel,
            Factory<PresenterBase<InformacaoDoSistemaViewModel, Void, Void>> fabricaInformacaoDoSistemaViewModel,
            Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter,
            SprayerViewModel sprayerViewModel)
        {
            // The navigation controller is the only route by which sub-screens are shown; every
            // handler below pushes through it, and SprayerViewModel is read later by the
            // calibration test handler.
            SprayerViewModel = sprayerViewModel;
            this.navigationController = navigationController;

            // Factories are stored without null checks, so a null one surfaces only when its
            // command first runs and the handler calls Create on it, raising
            // NullReferenceException inside that command's task rather than here.
            this.fabricaConfiguracaoDeInstalacaoViewModel = fabricaConfiguracaoDeInstalacaoViewModel;
            this.fabricaConfigurarVelocidadeSimulacaoStartViewModel = fabricaConfigurarVelocidadeSimulacaoStartViewModel;
            this.fabricaInformacaoDoSistemaViewModel = fabricaInformacaoDoSistemaViewModel;
            this.fabricaInformacaoDoGpsViewModel = fabricaInformacaoDoGpsViewModel;
            this.fabricaConfigurarTanqueViewModel = fabricaConfigurarTanqueViewModel;
            this.fabricaPulsosFluxometroDoComandoViewModel = fabricaPulsosFluxometroDoComandoViewModel;
            this.fabricaTesteDeCalibracaoDoComandoInformacaoViewModel = fabricaTesteDeCalibracaoDoComandoInformacaoViewModel;
            this.fabricaAcionamentoManualDoComandoViewModel = fabricaAcionamentoManualDoComandoViewModel;
            this.fabricaConfiguracaoAvancadaDeControleViewModel = fabricaConfiguracaoAvancadaDeControleViewModel;
            this.fabricaConfiguracaoAvancadaDeValvulaViewModel = fabricaConfiguracaoAvancadaDeValvulaViewModel;
            this.fabricaConfiguracaoDeEnderecoDoComandoViewModel = fabricaConfiguracaoDeEnderecoDoComandoViewModel;
            this.fabricaConfiguracaoSensorPressaoViewModel = fabricaConfiguracaoSensorPressaoViewModel;
            this.fabricaInerciaDoCorteDasSecoesViewModel = fabricaInerciaDoCorteDasSecoesViewModel;
            this.fabricaEnderecoDaEletronicaViewModel = fabricaEnderecoDaEletronicaViewModel;
            this.fabricaConfiguracaoDoGpsViewModel = fabricaConfiguracaoDoGpsViewModel;

            // Commands are built once here and exposed through get-only properties, so bindings
            // see the same instance for the object's lifetime; each wraps one private handler
            // below with SynchronizationBehavior.QueueNewest.
            ComandoBtnInerciaDoCorteDeSecao = new SynchronizedCommand(TaskBtnInerciaDoCorteDeSecao, SynchronizationBehavior.QueueNewest);
            ComandoBtnEnderecoDaEletronica = new SynchronizedCommand(TaskBtnEnderecoDaEletronica, SynchronizationBehavior.QueueNewest);
            ComandoBtnConfigurarSensorDePressao = new SynchronizedCommand(TaskBtnConfigurarSensorDePressao, SynchronizationBehavior.QueueNewest);
            ComandoBtnAvisoZerarSensorDePressao = new SynchronizedCommand(TaskBtnAvisoZerarSensorDePressao, SynchronizationBehavior.QueueNewest);
            ComandoBtnControle = new SynchronizedCommand(TaskBtnControle, SynchronizationBehavior.QueueNewest);
            ComandoBtnValvula = new SynchronizedCommand(TaskBtnValvula, SynchronizationBehavior.QueueNewest);
            ComandoBtnEndereco = new SynchronizedCommand(TaskBtnEndereco, SynchronizationBehavior.QueueNewest);
            ComandoBtnTesteDeCalibracao = new SynchronizedCommand(TaskBtnTesteDeCalibracao, SynchronizationBehavior.QueueNewest);
            ComandoBtnPulsosDoFluxometro = new SynchronizedCommand(TaskBtnPulsosDoFluxometro, SynchronizationBehavior.QueueNewest);
            ComandoBtnAcionamentoManual = new SynchronizedCommand(TaskBtnAcionamentoManual, SynchronizationBehavior.QueueNewest);
            ComandoBtnConfigurarTanque = new SynchronizedCommand(TaskBtnConfigurarTanque, SynchronizationBehavior.QueueNewest);
            ComandoBtnInformacaoDoGps = new SynchronizedCommand(TaskBtnInformacaoDoGps, SynchronizationBehavior.QueueNewest);
            // ComandoConfigurarGpsSprayer departs from the ComandoBtn naming but follows the same
            // lazy-create-then-push path, through TaskConfigurarGps.
            ComandoConfigurarGpsSprayer = new SynchronizedCommand(TaskConfigurarGps, SynchronizationBehavior.QueueNewest);
            ComandoBtnConfiguracaoDeInstalacao = new SynchronizedCommand(TaskBtnConfiguracaoDeInstalacao, SynchronizationBehavior.QueueNewest);
            ComandoBtnVelocidadeDeSimulacao = new SynchronizedCommand(TaskBtnVelocidadeDeSimulacao, SynchronizationBehavior.QueueNewest);
            ComandoBtnInformacaoSistema = new SynchronizedCommand(TaskBtnInformacaoSistema, SynchronizationBehavior.QueueNewest);

            // The warning factory is the only dependency checked, so a missing one fails
            // construction with ArgumentNullException instead of failing at the first zeroing
            // press.
            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter ?? throw new System.ArgumentNullException(nameof(fabricaAvisoSistemaPresenter));
        }

        private readonly NavigationController navigationController;

        private readonly Factory<PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void>> fabricaConfiguracaoDeInstalacaoViewModel;
        private readonly Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>> fabricaConfigurarVelocidadeSimulacaoStartViewModel;
        private readonly Factory<PresenterBase<InformacaoDoSistemaViewModel, Void, Void>> fabricaInformacaoDoSistemaViewModel;
        private readonly Factory<PresenterBase<InformacaoDoGpsViewModel, Void, Void>> fabricaInformacaoDoGpsViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoGpsSprayerViewModel, Void, Void>> fabricaConfiguracaoDoGpsViewModel;
        private readonly Factory<PresenterBase<ConfigurarTanqueViewModel, Void, Void>> fabricaConfigurarTanqueViewModel;
        private readonly Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComandoViewModel;
        /// <summary>
        /// This factory's presenter takes the device session as its input type instead of Void,
        /// which is why its push in TaskBtnTesteDeCalibracao passes a second argument.
        /// </summary>
        private readonly Factory<PresenterBase<TesteDeCalibracaoDoComandoInformacaoViewModel, Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados.SessaoDoDispositivo, Void>> fabricaTesteDeCalibracaoDoComandoInformacaoViewModel;
        private readonly Factory<PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void>> fabricaAcionamentoManualDoComandoViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeControleViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeValvulaViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComandoViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>> fabricaConfiguracaoSensorPressaoViewModel;
        private readonly Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>> fabricaInerciaDoCorteDasSecoesViewModel;
        private readonly Factory<PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>> fabricaEnderecoDaEletronicaViewModel;
        /// <summary>
        /// Used to build a fresh warning dialog at every zeroing press, so unlike the other
        /// factories it has no matching cached presenter field.
        /// </summary>
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;

        /// <summary>
        /// Cached presenters, null until their command first runs. A handler tests its field for
        /// null, fills it from the matching factory, and pushes the same instance on every later
        /// press; Dispose skips fields still null as screens never opened.
        /// </summary>
        private PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void> inerciaDoCorteDasSecoesViewModel;
        private PresenterBase<EnderecoDaEletronicaViewModel, Void, Void> enderecoDaEletronicaViewModel;
        private PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void> configuracaoSensorPressaoViewModel;
        private PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void> configuracaoAvancadaDeControleViewModel;
        private PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void> configuracaoAvancadaDeValvulaViewModel;
        private PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void> configuracaoDeEnderecoDoComandoViewModel;
        private PresenterBase<ConfigurarTanqueViewModel, Void, Void> configurarTanqueViewModel;
        private PresenterBase<InformacaoDoGpsViewModel, Void, Void> informacaoDoGpsViewModel;
        private PresenterBase<ConfiguracaoGpsSprayerViewModel, Void, Void> configurarGpsSprayer;
        private PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void> configuracaoDeInstalacaoViewModel;
        private PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void> configurarVelocidadeSimulacaoStartViewModel;
        private PresenterBase<InformacaoDoSistemaViewModel, Void, Void> informacaoDoSistemaViewModel;
        private PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void> pulsosFluxometroDoComandoViewModel;
        private PresenterBase<TesteDeCalibracaoDoComandoInformacaoViewModel, Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados.SessaoDoDispositivo, Void> testeDeCalibracaoDoComandoInformacaoViewModel;
        private PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void> acionamentoManualDoComandoViewModel;
        public ConfiguracaoSprayer ConfiguracaoSprayer { get; set; }


        #endregion
        #region Comandos

        /// <summary>
        /// Bound commands; each runs the handler with the matching name, such as ComandoBtnControle
        /// running TaskBtnControle.
        /// </summary>
        public SynchronizedCommand ComandoBtnInerciaDoCorteDeSecao { get; }
        public SynchronizedCommand ComandoBtnEnderecoDaEletronica { get; }
        public SynchronizedCommand ComandoBtnConfigurarSensorDePressao { get; }
        /// <summary>
        /// Unlike its neighbours, this command opens a confirmation dialog rather than a cached
        /// sub-screen, and creates a new dialog presenter each time.
        /// </summary>
        public SynchronizedCommand ComandoBtnAvisoZerarSensorDePressao { get; }
        public SynchronizedCommand ComandoBtnControle { get; }
        public SynchronizedCommand ComandoBtnValvula { get; }
        public SynchronizedCommand ComandoBtnEndereco { get; }
        public SynchronizedCommand ComandoBtnTesteDeCalibracao { get; }
        public SynchronizedCommand ComandoBtnPulsosDoFluxometro { get; }
        public SynchronizedCommand ComandoBtnAcionamentoManual { get; }
        public SynchronizedCommand ComandoBtnConfigurarTanque { get; }
        public SynchronizedCommand ComandoBtnConfiguracaoDeInstalacao { get; }
        public SynchronizedCommand ComandoBtnVelocidadeDeSimulacao { get; }
        public SynchronizedCommand ComandoBtnInformacaoDoGps { get; }
        public SynchronizedCommand ComandoConfigurarGpsSprayer { get; }
        public SynchronizedCommand ComandoBtnInformacaoSistema { get; }

        #endregion

        #region Propriedades

        /// <summary>
        /// Comes through the constructor. The calibration test handler reads the device
        /// session from it, and the zero-sensor confirmation raises a change notification under
        /// this property's name.
        /// </summary>
        public SprayerViewModel SprayerViewModel { get; set; }

        /// <summary>
        /// Raised only by the zeroing warning handler, and only with the SprayerViewModel property
        /// name, so subscribers are told to re-read that property after the user confirms.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Metodos
        /// <summary>
        /// Releases the commands ComandoBtnConfiguracaoDeInstalacao,
        /// ComandoBtnVelocidadeDeSimulacao and ComandoBtnInformacaoSistema, then every cached
        /// presenter. Each presenter is cast to IDisposable before the null-conditional call: a
        /// field still null casts to null and is skipped. A created presenter that does not
        /// implement IDisposable makes the explicit cast throw InvalidCastException, which stops
        /// the disposals after it.
        /// </summary>
        public void Dispose()
        {
            this.ComandoBtnConfiguracaoDeInstalacao?.Dispose();
            this.ComandoBtnVelocidadeDeSimulacao?.Dispose();
            this.ComandoBtnInformacaoSistema?.Dispose();

            ((System.IDisposable)this.inerciaDoCorteDasSecoesViewModel)?.Dispose();
            ((System.IDisposable)this.enderecoDaEletronicaViewModel)?.Dispose();
            ((System.IDisposable)this.configuracaoSensorPressaoViewModel)?.Dispose();
            ((System.IDisposable)this.configuracaoAvancadaDeControleViewModel)?.Dispose();
            ((System.IDisposable)this.configuracaoAvancadaDeValvulaViewModel)?.Dispose();
            ((System.IDisposable)this.configuracaoDeEnderecoDoComandoViewModel)?.Dispose();
            ((System.IDisposable)this.configurarTanqueViewModel)?.Dispose();
            ((System.IDisposable)this.informacaoDoGpsViewModel)?.Dispose();
            ((System.IDisposable)this.configurarGpsSprayer)?.Dispose();
            ((System.IDisposable)this.configuracaoDeInstalacaoViewModel)?.Dispose();
            ((System.IDisposable)this.configurarVelocidadeSimulacaoStartViewModel)?.Dispose();
            ((System.IDisposable)this.informacaoDoSistemaViewModel)?.Dispose();
            ((System.IDisposable)this.pulsosFluxometroDoComandoViewModel)?.Dispose();
            ((System.IDisposable)this.testeDeCalibracaoDoComandoInformacaoViewModel)?.Dispose();
            ((System.IDisposable)this.acionamentoManualDoComandoViewModel)?.Dispose();
        }
        #endregion

        #region Task controle da navegação de telas

        /// <summary>
        /// Shared pattern for the cached handlers: the presenter is created from its factory only
        /// when the field is null, so the first press builds it and later presses push the same
        /// instance again.
        /// </summary>
        private async Task TaskBtnInerciaDoCorteDeSecao()
        {
            if (this.inerciaDoCorteDasSecoesViewModel == null)
            {
                this.inerciaDoCorteDasSecoesViewModel = fabricaInerciaDoCorteDasSecoesViewModel.Create();
            }

            // The handler's task completes when the PushAsync task completes; ConfigureAwait(true)
            // resumes on the captured context, though nothing runs after the await in this method.
            await navigationController.PushAsync(inerciaDoCorteDasSecoesViewModel)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Same create-once-then-push path as the previous handler, using the EnderecoDaEletronica
        /// factory and field.
        /// </summary>
        private async Task TaskBtnEnderecoDaEletronica()
        {
            if (this.enderecoDaEletronicaViewModel == null)
            {
                this.enderecoDaEletronicaViewModel = fabricaEnderecoDaEletronicaViewModel.Create();
            }

            await navigationController.PushAsync(enderecoDaEletronicaViewModel)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Same create-once-then-push path, for the pressure sensor configuration presenter; its
        /// zeroing warning is handled separately by TaskBtnAvisoZerarSensorDePressao.
        /// </summary>
        private async Task TaskBtnConfigurarSensorDePressao()
        {
            if (this.configuracaoSensorPressaoViewModel == null)
            {
                this.configuracaoSensorPressaoViewModel = fabricaConfiguracaoSensorPressaoViewModel.Create();
            }

            await navigationController.PushAsync(configuracaoSensorPressaoViewModel)
                .ConfigureAwait(true);
        }


        /// <summary>
        /// Builds a fresh warning presenter at every press and awaits the user's answer; the
        /// presenter is not stored in a field, so Dispose never reaches it.
        /// </summary>
        private async Task TaskBtnAvisoZerarSensorDePressao()
        {

                AvisoSistemaPresenter avisoSistemaPresenter = fabricaAvisoSistemaPresenter.Create();

                // The input selects TipoAvisoSistema.DoisBotoesBranco with the zeroing title and
                // first line from ListaTextos, leaving the other three text arguments empty;
                // WithSync is applied to the awaited push in place of ConfigureAwait.
                ResultadoAvisoSistema resltadoAvisoSistemaPresenter = await navigationController.PushAsync(avisoSistemaPresenter,
                         new EntradaAvisoSistema(
                          TipoAvisoSistema.DoisBotoesBranco,
                          ListaTextos.AvisoZerarSensorPressaoPopUpTitulo,
                          ListaTextos.AvisoZerarSensorPressaoPopUpLinha1,
                          "",
                          "",
                        ""))
                    .WithSync();

                // Any answer other than OpcoesAvisoSistema.Nao counts as confirmation, so any
                // other option value the dialog returns also triggers the notification.
                if (resltadoAvisoSistemaPresenter.OpcaoSelecionada != OpcoesAvisoSistema.Nao)
                {
                    // This handler neither zeroes a sensor nor changes SprayerViewModel itself; it
                    // only raises the notification, and with no subscribers the null-conditional
                    // call does nothing.
                    this.PropertyChanged?.Invoke(
                        this, new PropertyChangedEventArgs(nameof(SprayerViewModel)));
                }
            
        }

        /// <summary>
        /// Same create-once-then-push path, for the advanced control configuration presenter.
        /// </summary>
        private async Task TaskBtnControle()
        {
            if (this.configuracaoAvancadaDeControleViewModel == null)
            {
                this.configuracaoAvancadaDeControleViewModel = fabricaConfiguracaoAvancadaDeControleViewModel.Create();
            }

            await navigationController.PushAsync(configuracaoAvancadaDeControleViewModel)
                .ConfigureAwait(true);
        }
        /// <summary>
        /// Same create-once-then-push path, for the advanced valve configuration presenter.
        /// </summary>
        private async Task TaskBtnValvula()
        {
            if (this.configuracaoAvancadaDeValvulaViewModel == null)
            {
                this.configuracaoAvancadaDeValvulaViewModel = fabricaConfiguracaoAvancadaDeValvulaViewModel.Create();
            }

            await navigationController.PushAsync(configuracaoAvancadaDeValvulaViewModel)
                .ConfigureAwait(true);
        }
    
        /// <summary>
        /// Same create-once-then-push path, for the command address configuration presenter.
        /// </summary>
        private async Task TaskBtnEndereco()
        {
            if (this.configuracaoDeEnderecoDoComandoViewModel == null)
            {
                this.configuracaoDeEnderecoDoComandoViewModel = fabricaConfiguracaoDeEnderecoDoComandoViewModel.Create();
            }

            await navigationController.PushAsync(configuracaoDeEnderecoDoComandoViewModel)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Lazy creation matches the other handlers; what differs is the push, which passes input
        /// to the presenter.
        /// </summary>
        private async Task TaskBtnTesteDeCalibracao()
        {

            if (this.testeDeCalibracaoDoComandoInformacaoViewModel == null)
            {
                this.testeDeCalibracaoDoComandoInformacaoViewModel = fabricaTesteDeCalibracaoDoComandoInformacaoViewModel.Create();
            }
            // The calibration test is the only sub-screen that receives input: the current device
            // session taken from SprayerViewModel, which comes through the constructor and is
            // dereferenced with no null check. The session is read at
            // each press, so a reused presenter is handed the current session, not the one from
            // its first opening.
            await navigationController.PushAsync(testeDeCalibracaoDoComandoInformacaoViewModel,

                SprayerViewModel.SessaoDoDispositivo)
                .ConfigureAwait(true);

        }

        /// <summary>
        /// Same create-once-then-push path, for the flowmeter pulses presenter.
        /// </summary>
        private async Task TaskBtnPulsosDoFluxometro()
        {
            if (this.pulsosFluxometroDoComandoViewModel == null)
            {
                this.pulsosFluxometroDoComandoViewModel = fabricaPulsosFluxometroDoComandoViewModel.Create();
            }

            await navigationController.PushAsync(pulsosFluxometroDoComandoViewModel)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Same create-once-then-push path, for the manual actuation presenter.
        /// </summary>
        private async Task TaskBtnAcionamentoManual()
        {
            if (this.acionamentoManualDoComandoViewModel == null)
            {
                this.acionamentoManualDoComandoViewModel = fabricaAcionamentoManualDoComandoViewModel.Create();
            }

            await navigationController.PushAsync(acionamentoManualDoComandoViewModel)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Same create-once-then-push path, for the tank configuration presenter.
        /// </summary>
        private async Task TaskBtnConfigurarTanque()
        {
            if (this.configurarTanqueViewModel == null)
            {
                this.configurarTanqueViewModel = fabricaConfigurarTanqueViewModel.Create();
            }

            await navigationController.PushAsync(configurarTanqueViewModel)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Same create-once-then-push path, for the GPS information presenter; the GPS
        /// configuration screen has its own handler and field below.
        /// </summary>
        private async Task TaskBtnInformacaoDoGps()
        {
            if (this.informacaoDoGpsViewModel == null)
            {
                this.informacaoDoGpsViewModel = fabricaInformacaoDoGpsViewModel.Create();
            }

            await navigationController.PushAsync(informacaoDoGpsViewModel)
                .ConfigureAwait(true);
        }
        /// <summary>
        /// Caches in configurarGpsSprayer from fabricaConfiguracaoDoGpsViewModel; despite the
        /// differing names both refer to the single ConfiguracaoGpsSprayerViewModel presenter.
        /// </summary>
        private async Task TaskConfigurarGps()
        {
            if (this.configurarGpsSprayer == null)
            {
                this.configurarGpsSprayer = fabricaConfiguracaoDoGpsViewModel.Create();
            }

            await navigationController.PushAsync(configurarGpsSprayer)
                .ConfigureAwait(true);
        }

        private async Task TaskBtnConfiguracaoDeInstalacao()
        {
            if (this.configuracaoDeInstalacaoViewModel == null)
            {
                this.configuracaoDeInstalacaoViewModel = fabricaConfiguracaoDeInstalacaoViewModel.Create();
            }

            // Uses ConfigureAwait(false), unlike the other handlers; since the method ends at this
            // await, the choice only affects where the method's own completion runs, not any code
            // in this class.
            await navigationController.PushAsync(configuracaoDeInstalacaoViewModel)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Same create-once-then-push path; its command is one of the three Dispose releases
        /// explicitly.
        /// </summary>
        private async Task TaskBtnVelocidadeDeSimulacao()
        {
            if (this.configurarVelocidadeSimulacaoStartViewModel == null)
            {
                this.configurarVelocidadeSimulacaoStartViewModel = fabricaConfigurarVelocidadeSimulacaoStartViewModel.Create();
            }

            await navigationController.PushAsync(configurarVelocidadeSimulacaoStartViewModel)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Last cached handler, same create-once-then-push path; its command is also released in
        /// Dispose.
        /// </summary>
        private async Task TaskBtnInformacaoSistema()
        {
            if (this.informacaoDoSistemaViewModel == null)
            {
                this.informacaoDoSistemaViewModel = fabricaInformacaoDoSistemaViewModel.Create();
            }

            await navigationController.PushAsync(informacaoDoSistemaViewModel)
                .ConfigureAwait(true);
        }
        #endregion
    }

}
