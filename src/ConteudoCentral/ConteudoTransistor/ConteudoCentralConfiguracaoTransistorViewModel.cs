/*
 * Drives a screen of buttons, each bound to a command that opens a sub-screen or an alert through
 * the shared NavigationController. Most handlers build their presenter through an injected factory
 * on the first press, keep it in a field, and push that same instance on every later press, so a
 * sub-screen keeps its state between visits. The pressure-sensor reset button works differently:
 * it builds a new alert presenter each time and, unless the user cancels, raises a change
 * notification for SprayerViewModel. Dispose releases every presenter that was created, so it
 * should run only once the screen is no longer in use.
 */
using System;
using System.Threading.Tasks;
using PropertyChanged;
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

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoTransistor
{
    /// <summary>
    /// Implements INotifyPropertyChanged by hand for the two properties marked DoNotNotify, whose
    /// setters call RaisePropertyChanged themselves.
    /// </summary>
    public class ConteudoCentralConfiguracaoTransistorViewModel : IModeloApresentacaoConteudoPrincipal,
        System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        #region Propriedades
              
        /// <summary>
        /// DoNotNotify stops the PropertyChanged weaver from injecting its own notification, so the
        /// explicit call in the setter is the only one raised.
        /// </summary>
        [DoNotNotify]
        public ConfiguracaoSprayer ConfiguracaoSprayer
        {
            get => _configuracaoSprayer;
            set
            {
                // Assigning a value that Equals the current one returns early, so bound views are
                // not refreshed for an assignment that changes nothing.
                if (Equals(_configuracaoSprayer, value)) return;
                _configuracaoSprayer = value;
                RaisePropertyChanged(nameof(ConfiguracaoSprayer));
            }
        }

        /// <summary>
        /// Each command below wraps one of the private Task methods. The constructor creates all of
        /// them, so none is null once construction finishes.
        /// </summary>
        public SynchronizedCommand ComandoBtnInerciaDoCorteDeSecao { get; }

        public SynchronizedCommand ComandoBtnEnderecoDaEletronica { get; }

        public SynchronizedCommand ComandoBtnConfigurarSensorDePressao { get; }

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

        /// <summary>
        /// The calibration-test handler reads the device session from this view model each time the
        /// button is pressed, so replacing the view model changes what the next test receives.
        /// </summary>
        [DoNotNotify]
        public SprayerViewModel SprayerViewModel
        {
            get => _sprayerViewModel;
            set
            {
                if (Equals(_sprayerViewModel, value)) return;
                _sprayerViewModel = value;
                RaisePropertyChanged(nameof(SprayerViewModel));
            }
        }
        #endregion

        #region CamposPrivados
        /// <summary>
        /// The single navigation stack shared by every handler; each handler awaits its push onto
        /// it.
        /// </summary>
        private readonly NavigationController navigationController;
        /// <summary>
        /// Factories for the sub-screen presenters. Each one is called only while its matching
        /// cache field is still null, which in practice means on the first successful press of its
        /// button.
        /// </summary>
        private readonly Factory<PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void>>
            fabricaConfiguracaoDeInstalacaoViewModel;
        private readonly Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>>
            fabricaConfigurarVelocidadeSimulacaoStartViewModel;
        private readonly Factory<PresenterBase<InformacaoDoSistemaViewModel, Void, Void>>
            fabricaInformacaoDoSistemaViewModel;
        private readonly Factory<PresenterBase<InformacaoDoGpsViewModel, Void, Void>>
            fabricaInformacaoDoGpsViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoGpsSprayerViewModel, Void, Void>>
            fabricaConfiguracaoDoGpsViewModel;
        private readonly Factory<PresenterBase<ConfigurarTanqueViewModel, Void, Void>>
            fabricaConfigurarTanqueViewModel;
        private readonly Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>>
            fabricaPulsosFluxometroDoComandoViewModel;
        /// <summary>
        /// The second type argument is this presenter's input, a device session. The other
        /// presenters take Void for both input and output.
        /// </summary>
        private readonly Factory<PresenterBase<TesteDeCalibracaoDoComandoInformacaoViewModel, Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados.SessaoDoDispositivo, Void>>
            fabricaTesteDeCalibracaoDoComandoInformacaoViewModel;
        private readonly Factory<PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void>>
            fabricaAcionamentoManualDoComandoViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>>
            fabricaConfiguracaoAvancadaDeControleViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>>
            fabricaConfiguracaoAvancadaDeValvulaViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>>
            fabricaConfiguracaoDeEnderecoDoComandoViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>>
            fabricaConfiguracaoSensorPressaoViewModel;
        private readonly Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>>
            fabricaInerciaDoCorteDasSecoesViewModel;        
        private readonly Factory<PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>>
            fabricaEnderecoDaEletronicaViewModel;
        /// <summary>
        /// Unlike the other factories, this one is called on every press of the reset-pressure
        /// button, and the alert it produces is never cached.
        /// </summary>
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;
        /// <summary>
        /// Cached presenters stay null until their button is first pressed. Dispose relies on that
        /// null to skip screens that were never opened.
        /// </summary>
        private PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>
            inerciaDoCorteDasSecoesViewModel;
        private PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>
            enderecoDaEletronicaViewModel;
        private PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>
            configuracaoSensorPressaoViewModel;
        private PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>
            configuracaoAvancadaDeControleViewModel;
        private PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>
            configuracaoAvancadaDeValvulaViewModel;
        private PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>
            configuracaoDeEnderecoDoComandoViewModel;
        private PresenterBase<ConfigurarTanqueViewModel, Void, Void>
            configurarTanqueViewModel;
        private PresenterBase<InformacaoDoGpsViewModel, Void, Void>
            informacaoDoGpsViewModel;
        private PresenterBase<ConfiguracaoGpsSprayerViewModel, Void, Void>
            configurarGpsSprayer;
        private PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void>
            configuracaoDeInstalacaoViewModel;
        private PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>
            configurarVelocidadeSimulacaoStartViewModel;
        private PresenterBase<InformacaoDoSistemaViewModel, Void, Void>
            informacaoDoSistemaViewModel;
        private PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>
            pulsosFluxometroDoComandoViewModel;
        private PresenterBase<TesteDeCalibracaoDoComandoInformacaoViewModel, Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados.SessaoDoDispositivo, Void>
            testeDeCalibracaoDoComandoInformacaoViewModel;
        private PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void>
            acionamentoManualDoComandoViewModel;
        /// <summary>
        /// Backing fields for the two hand-notified properties. They are marked DoNotNotify so the
        /// weaver leaves them alone.
        /// </summary>
        [DoNotNotify]
        private ConfiguracaoSprayer _configuracaoSprayer;
        [DoNotNotify]
        private SprayerViewModel _sprayerViewModel;
        #endregion
        
        #region Construtores
        /// <summary>
        /// Stores one factory per sub-screen but builds no presenter; each presenter is created
        /// only when its button is pressed.
        /// </summary>
        public ConteudoCentralConfiguracaoTransistorViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,            
            Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>>
                    fabricaInerciaDoCorteDasSecoesViewModel,
            Factory<PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>>
                    fabricaEnderecoDaEletronicaViewModel,
            Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>>
                    fabricaConfiguracaoSensorPressaoViewModel,
            Factory<PresenterBase<ConfigurarTanqueViewModel, Void, Void>>
                    fabricaConfigurarTanqueViewModel,
            Factory<PresenterBase<InformacaoDoGpsViewModel, Void, Void>>
                    fabricaInformacaoDoGpsViewModel,
            Factory<PresenterBase<ConfiguracaoGpsSprayerViewModel, Void, Void>>
                    fabricaConfiguracaoDoGpsViewModel,
            Factory<PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void>>
                    fabricaConfiguracaoDeInstalacaoViewModel,
            Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>>
                    fabricaPulsosFluxometroDoComandoViewModel,
            Factory<PresenterBase<TesteDeCalibracaoDoComandoInformacaoViewModel, Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados.SessaoDoDispositivo, Void>>
                    fabricaTesteDeCalibracaoDoComandoInformacaoViewModel,
            Factory<PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void>>
                    fabricaAcionamentoManualDoComandoViewModel,
            Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>>
                    fabricaConfiguracaoAvancadaDeControleViewModel,
            Factory<PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>>
                    fabricaConfiguracaoAvancadaDeValvulaViewModel,
            Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>>
                    fabricaConfiguracaoDeEnderecoDoComandoViewModel,
            Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>>
                    fabricaConfigurarVelocidadeSimulacaoStartViewModel,
            Factory<PresenterBase<InformacaoDoSistemaViewModel, Void, Void>>
                    fabricaInformacaoDoSistemaViewModel,
            Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter,
            SprayerViewModel sprayerViewModel)
        {
            // Goes through the setter, which raises PropertyChanged. No handler can be attached
            // during construction, so in practice this only stores the reference.
            SprayerViewModel = sprayerViewModel;
            
            this.navigationController = navigationController;
            this.fabricaConfiguracaoDeInstalacaoViewModel =
                fabricaConfiguracaoDeInstalacaoViewModel;
            this.fabricaConfigurarVelocidadeSimulacaoStartViewModel =
                fabricaConfigurarVelocidadeSimulacaoStartViewModel;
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
            
            ComandoBtnInerciaDoCorteDeSecao =
                new SynchronizedCommand(TaskBtnInerciaDoCorteDeSecao);
            ComandoBtnEnderecoDaEletronica =
                new SynchronizedCommand(TaskBtnEnderecoDaEletronica);
            ComandoBtnConfigurarSensorDePressao =
                new SynchronizedCommand(TaskBtnConfigurarSensorDePressao);
            ComandoBtnAvisoZerarSensorDePressao =
                new SynchronizedCommand(TaskBtnAvisoZerarSensorDePressao);
            ComandoBtnControle =
                new SynchronizedCommand(TaskBtnControle);
            ComandoBtnValvula =
                new SynchronizedCommand(TaskBtnValvula);
            ComandoBtnEndereco =
                new SynchronizedCommand(TaskBtnEndereco);
            ComandoBtnTesteDeCalibracao =
                new SynchronizedCommand(TaskBtnTesteDeCalibracao);
            ComandoBtnPulsosDoFluxometro = new SynchronizedCommand(TaskBtnPulsosDoFluxometro);
            ComandoBtnAcionamentoManual = new SynchronizedCommand(TaskBtnAcionamentoManual);
            ComandoBtnConfigurarTanque = new SynchronizedCommand(TaskBtnConfigurarTanque);
            ComandoBtnInformacaoDoGps = new SynchronizedCommand(TaskBtnInformacaoDoGps);
            ComandoConfigurarGpsSprayer = new SynchronizedCommand(TaskConfigurarGps);
            ComandoBtnConfiguracaoDeInstalacao = new SynchronizedCommand(TaskBtnConfiguracaoDeInstalacao);
            ComandoBtnVelocidadeDeSimulacao = new SynchronizedCommand(TaskBtnVelocidadeDeSimulacao);
            ComandoBtnInformacaoSistema = new SynchronizedCommand(TaskBtnInformacaoSistema);

            // A null alert factory throws ArgumentNullException here. Because this runs after the
            // commands are built, construction still fails and no instance is returned.
            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter
                                                ?? throw new ArgumentNullException(nameof(fabricaAvisoSistemaPresenter));
        }
        #endregion

        #region MétodosPrivados

        /// <summary>
        /// This is the lazy-create-then-push pattern shared by the handlers below: the first press
        /// builds the presenter and stores it in its field, and later presses push the same
        /// instance again.
        /// </summary>
        private async Task TaskBtnInerciaDoCorteDeSecao()
        {
            if (inerciaDoCorteDasSecoesViewModel == null)
            {
                // If Create throws, the field stays null, and the next press calls the factory
                // again.
                inerciaDoCorteDasSecoesViewModel = fabricaInerciaDoCorteDasSecoesViewModel.Create();
            }

            // ConfigureAwait(true) resumes on the captured context, which is the one where the
            // command was invoked.
            await navigationController.PushAsync(inerciaDoCorteDasSecoesViewModel)
                .ConfigureAwait(true);
        }

        private async Task TaskBtnEnderecoDaEletronica()
        {
            if (enderecoDaEletronicaViewModel == null)
            {
                enderecoDaEletronicaViewModel = fabricaEnderecoDaEletronicaViewModel.Create();
            }

            // The field is assigned before the push, so if PushAsync fails, the presenter stays
            // cached and the next press pushes that same instance again.
            await navigationController.PushAsync(enderecoDaEletronicaViewModel)
                .ConfigureAwait(true);
        }

        private async Task TaskBtnConfigurarSensorDePressao()
        {
            if (configuracaoSensorPressaoViewModel == null)
            {
                configuracaoSensorPressaoViewModel = fabricaConfiguracaoSensorPressaoViewModel.Create();
            }

            await navigationController.PushAsync(configuracaoSensorPressaoViewModel)
                .ConfigureAwait(true);
        }
        
        /// <summary>
        /// Each press builds a new alert presenter and passes it a Warning-type input carrying the
        /// localized title and first line of text.
        /// </summary>
        private async Task TaskBtnAvisoZerarSensorDePressao()
        {
            AvisoSistemaPresenter avisoSistemaPresenter = fabricaAvisoSistemaPresenter.Create();
            // Awaits the user's answer. The result reports which option was selected in the alert.
            ResultadoAvisoSistema resltadoAvisoSistemaPresenter = await navigationController.PushAsync
                    (avisoSistemaPresenter, 
                        new EntradaAvisoSistema
                        (
                            TipoAvisoSistema.Warning, 
                            ListaTextos.AvisoZerarSensorPressaoPopUpTitulo,
                            ListaTextos.AvisoZerarSensorPressaoPopUpLinha1
                        ))
                .WithSync();

            // Choosing Cancelar ends the handler with no further effect; any other option falls
            // through to the notification below.
            if (resltadoAvisoSistemaPresenter.OpcaoSelecionada == OpcoesAvisoSistema.Cancelar)
            {
                return;
            }
            
            // Raises the notification without changing the property, which makes views bound to
            // SprayerViewModel read it again.
            RaisePropertyChanged(nameof(SprayerViewModel));
        }

        private async Task TaskBtnControle()
        {
            if (configuracaoAvancadaDeControleViewModel == null)
            {
                configuracaoAvancadaDeControleViewModel = fabricaConfiguracaoAvancadaDeControleViewModel.Create();
            }

            await navigationController.PushAsync(configuracaoAvancadaDeControleViewModel)
                .ConfigureAwait(true);
        }

        private async Task TaskBtnValvula()
        {
            if (configuracaoAvancadaDeValvulaViewModel == null)
            {
                configuracaoAvancadaDeValvulaViewModel = fabricaConfiguracaoAvancadaDeValvulaViewModel.Create();
            }

            await navigationController.PushAsync(configuracaoAvancadaDeValvulaViewModel)
                .ConfigureAwait(true);
        }

    private async Task TaskBtnEndereco()
        {
            if (configuracaoDeEnderecoDoComandoViewModel == null)
            {
                configuracaoDeEnderecoDoComandoViewModel = fabricaConfiguracaoDeEnderecoDoComandoViewModel.Create();
            }

            await navigationController.PushAsync(configuracaoDeEnderecoDoComandoViewModel)
                .ConfigureAwait(true);
        }

        private async Task TaskBtnTesteDeCalibracao()
        {
            // Built only on the first press, but the push below hands it the current device
            // session every time.
            if (testeDeCalibracaoDoComandoInformacaoViewModel == null)
            {
                testeDeCalibracaoDoComandoInformacaoViewModel = fabricaTesteDeCalibracaoDoComandoInformacaoViewModel.Create();
            }

            // The test screen takes the device session as its input, read from the
            // SprayerViewModel that the constructor received.
            await navigationController.PushAsync(testeDeCalibracaoDoComandoInformacaoViewModel,
                    SprayerViewModel.SessaoDoDispositivo)
                .ConfigureAwait(true);
        }

        private async Task TaskBtnPulsosDoFluxometro()
        {
            if (pulsosFluxometroDoComandoViewModel == null)
            {
                pulsosFluxometroDoComandoViewModel = fabricaPulsosFluxometroDoComandoViewModel.Create();
            }

            await navigationController.PushAsync(pulsosFluxometroDoComandoViewModel)
                .ConfigureAwait(true);
        }

        private async Task TaskBtnAcionamentoManual()
        {
            if (acionamentoManualDoComandoViewModel == null)
            {
                acionamentoManualDoComandoViewModel = fabricaAcionamentoManualDoComandoViewModel.Create();
            }

            await navigationController.PushAsync(acionamentoManualDoComandoViewModel)
                .ConfigureAwait(true);
        }

        private async Task TaskBtnConfigurarTanque()
        {
            if (configurarTanqueViewModel == null)
            {
                configurarTanqueViewModel = fabricaConfigurarTanqueViewModel.Create();
            }

            await navigationController.PushAsync(configurarTanqueViewModel)
                .ConfigureAwait(true);
        }
        
        private async Task TaskBtnInformacaoDoGps()
        {
            if (informacaoDoGpsViewModel == null)
            {
                informacaoDoGpsViewModel = fabricaInformacaoDoGpsViewModel.Create();
            }

            await navigationController.PushAsync(informacaoDoGpsViewModel)
                .ConfigureAwait(true);
        }
        
        /// <summary>
        /// Backs ComandoConfigurarGpsSprayer. The cache field configurarGpsSprayer holds the
        /// presenter built by fabricaConfiguracaoDoGpsViewModel.
        /// </summary>
        private async Task TaskConfigurarGps()
        {
            if (configurarGpsSprayer == null)
            {
                configurarGpsSprayer = fabricaConfiguracaoDoGpsViewModel.Create();
            }

            await navigationController.PushAsync(configurarGpsSprayer)
                .ConfigureAwait(true);
        }

        private async Task TaskBtnConfiguracaoDeInstalacao()
        {
            if (configuracaoDeInstalacaoViewModel == null)
            {
                configuracaoDeInstalacaoViewModel = fabricaConfiguracaoDeInstalacaoViewModel.Create();
            }

            // With false, code after the await would not have to resume on the captured context.
            // Nothing follows the await in this method.
            await navigationController.PushAsync(configuracaoDeInstalacaoViewModel)
                .ConfigureAwait(false);
        }

        private async Task TaskBtnVelocidadeDeSimulacao()
        {
            if (configurarVelocidadeSimulacaoStartViewModel == null)
            {
                configurarVelocidadeSimulacaoStartViewModel = fabricaConfigurarVelocidadeSimulacaoStartViewModel.Create();
            }

            await navigationController.PushAsync(configurarVelocidadeSimulacaoStartViewModel)
                .ConfigureAwait(true);
        }
        private async Task TaskBtnInformacaoSistema()
        {
            if (informacaoDoSistemaViewModel == null)
            {
                informacaoDoSistemaViewModel = fabricaInformacaoDoSistemaViewModel.Create();
            }

            await navigationController.PushAsync(informacaoDoSistemaViewModel)
                .ConfigureAwait(true);
        }
        #endregion
        #region APINotification
        #pragma warning disable 67

        /// <inheritdoc />
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #pragma warning restore 67

        /// <summary>
        /// Sends the given property name to all subscribers. With no subscriber, the
        /// null-conditional Invoke does nothing.
        /// </summary>
        protected void RaisePropertyChanged(string nomePropriedade)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nomePropriedade));
        }
        #endregion
        
        #region DisposePatern

        /// <summary>
        /// Disposes three of the commands first, then each cached presenter.
        /// </summary>
        public void Dispose()
        {
            ComandoBtnConfiguracaoDeInstalacao?.Dispose();
            ComandoBtnVelocidadeDeSimulacao?.Dispose();
            ComandoBtnInformacaoSistema?.Dispose();
            ((IDisposable)inerciaDoCorteDasSecoesViewModel)?.Dispose();
            ((IDisposable)enderecoDaEletronicaViewModel)?.Dispose();
            ((IDisposable)configuracaoSensorPressaoViewModel)?.Dispose();
            ((IDisposable)configuracaoAvancadaDeControleViewModel)?.Dispose();
            ((IDisposable)configuracaoAvancadaDeValvulaViewModel)?.Dispose();
            ((IDisposable)configuracaoDeEnderecoDoComandoViewModel)?.Dispose();
            ((IDisposable)configurarTanqueViewModel)?.Dispose();
            ((IDisposable)informacaoDoGpsViewModel)?.Dispose();
            ((IDisposable)configurarGpsSprayer)?.Dispose();
            ((IDisposable)configuracaoDeInstalacaoViewModel)?.Dispose();
            ((IDisposable)configurarVelocidadeSimulacaoStartViewModel)?.Dispose();
            ((IDisposable)informacaoDoSistemaViewModel)?.Dispose();
            ((IDisposable)pulsosFluxometroDoComandoViewModel)?.Dispose();
            ((IDisposable)testeDeCalibracaoDoComandoInformacaoViewModel)?.Dispose();
            ((IDisposable)acionamentoManualDoComandoViewModel)?.Dispose();
        }

        #endregion
    }
}
