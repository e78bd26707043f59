/*
 * Backs a configuration menu screen whose buttons each open a sub-screen through the navigation
 * controller. The constructor stores one presenter factory per sub-screen and wraps each private
 * TaskBtn method in a SynchronizedCommand for the view to bind to. On a button's first press, its
 * method asks the matching factory for a presenter and keeps it in a field, and every later press
 * pushes that same instance again. The warning button is the exception: it builds a fresh warning
 * presenter each time and waits for the user's choice. Dispose releases the cached presenters and
 * some of the commands.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;

using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Acionamento;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Teste;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Traducao;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoIsoBus
{
    /// <summary>
    /// Implements INotifyPropertyChanged by hand: the two public properties raise PropertyChanged
    /// from their setters. The warning flow also raises it directly to make bindings re-read
    /// SprayerViewModel.
    /// </summary>
    public class ConteudoCentralConfiguracaoIsoBusViewModel : IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Shared by every button method. Each one pushes its presenter here and awaits the push
        /// before it completes.
        /// </summary>
        private readonly NavigationController navigationController;

        /// <summary>
        /// Each factory field below is used at most once per view model lifetime, on the first
        /// press of its button. After that, the presenter cached in the matching field further down
        /// is reused.
        /// </summary>
        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void>>
            fabricaConfiguracaoDeInstalacaoViewModel;

        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>>
            fabricaConfigurarVelocidadeSimulacaoStartViewModel;

        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<InformacaoDoSistemaViewModel, Void, Void>> fabricaInformacaoDoSistemaViewModel;
        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<InformacaoDoGpsViewModel, Void, Void>> fabricaInformacaoDoGpsViewModel;

        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfigurarTanqueViewModel, Void, Void>> fabricaConfigurarTanqueViewModel;
        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComandoViewModel;
        /// <summary>
        /// The only factory whose presenter takes an input other than Void, a SessaoDoDispositivo.
        /// Because of that input, its button method must pass a session on every push.
        /// </summary>
        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<TesteDeCalibracaoDoComandoInformacaoViewModel, SessaoDoDispositivo, Void>> fabricaTesteDeCalibracaoDoComandoInformacaoViewModel;
        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void>> fabricaAcionamentoManualDoComandoViewModel;
        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeControleViewModel;
        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeValvulaViewModel;
        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComandoViewModel;
        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>> fabricaConfiguracaoSensorPressaoViewModel;
        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>> fabricaInerciaDoCorteDasSecoesViewModel;
        private readonly Factory<Solribex.Presentation.View.UseCase.PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>> fabricaEnderecoDaEletronicaViewModel;
        /// <summary>
        /// Unlike the other factories, this one is called on every warning button press, so each
        /// confirmation prompt gets a new presenter.
        /// </summary>
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;

        /// <summary>
        /// The bus and messageDialog parameters are accepted, but nothing in this class reads them.
        /// Only the warning factory is null-checked. A null sub-screen factory is stored as given
        /// and throws NullReferenceException on its button's first press, when Create is called on
        /// it.
        /// </summary>
        public ConteudoCentralConfiguracaoIsoBusViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>>
                fabricaInerciaDoCorteDasSecoesViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>> fabricaEnderecoDaEletronicaViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>>
                fabricaConfiguracaoSensorPressaoViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfigurarTanqueViewModel, Void, Void>> fabricaConfigurarTanqueViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<InformacaoDoGpsViewModel, Void, Void>> fabricaInformacaoDoGpsViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void>>
                fabricaConfiguracaoDeInstalacaoViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>>
                fabricaPulsosFluxometroDoComandoViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<TesteDeCalibracaoDoComandoInformacaoViewModel, SessaoDoDispositivo,
                Void>> fabricaTesteDeCalibracaoDoComandoInformacaoViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void>>
                fabricaAcionamentoManualDoComandoViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>>
                fabricaConfiguracaoAvancadaDeControleViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>>
                fabricaConfiguracaoAvancadaDeValvulaViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>>
                fabricaConfiguracaoDeEnderecoDoComandoViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>>
                fabricaConfigurarVelocidadeSimulacaoStartViewModel,
            Factory<Solribex.Presentation.View.UseCase.PresenterBase<InformacaoDoSistemaViewModel, Void, Void>> fabricaInformacaoDoSistemaViewModel,
            Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter,
            SprayerViewModel sprayerViewModel)
        {
            // Assigned through the property setter. At this point no handler can be attached yet,
            // so the PropertyChanged raised by the setter reaches no one.
            SprayerViewModel = sprayerViewModel;
            this.navigationController = navigationController;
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

            // Each command wraps one TaskBtn method with the same SynchronizationBehavior value
            // and flag. Because each command holds a delegate to an instance method, the commands
            // keep this view model reachable for as long as the view holds the commands.
            this.ComandoBtnInerciaDoCorteDeSecao = new SynchronizedCommand(this.TaskBtnInerciaDoCorteDeSecao, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnEnderecoDaEletronica = new SynchronizedCommand(this.TaskBtnEnderecoDaEletronica, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnConfigurarSensorDePressao = new SynchronizedCommand(this.TaskBtnConfigurarSensorDePressao, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnAvisoZerarSensorDePressao = new SynchronizedCommand(this.TaskBtnAvisoZerarSensorDePressao, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnControle = new SynchronizedCommand(this.TaskBtnControle, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnValvula = new SynchronizedCommand(this.TaskBtnValvula, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnEndereco = new SynchronizedCommand(this.TaskBtnEndereco, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnTesteDeCalibracao = new SynchronizedCommand(this.TaskBtnTesteDeCalibracao, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnPulsosDoFluxometro = new SynchronizedCommand(this.TaskBtnPulsosDoFluxometro, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnAcionamentoManual = new SynchronizedCommand(this.TaskBtnAcionamentoManual, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnConfigurarTanque = new SynchronizedCommand(this.TaskBtnConfigurarTanque, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnInformacaoDoGps = new SynchronizedCommand(this.TaskBtnInformacaoDoGps, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnConfiguracaoDeInstalacao = new SynchronizedCommand(this.TaskBtnConfiguracaoDeInstalacao, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnVelocidadeDeSimulacao = new SynchronizedCommand(this.TaskBtnVelocidadeDeSimulacao, SynchronizationBehavior.IgnoreWhileRunning, true);
            this.ComandoBtnInformacaoSistema = new SynchronizedCommand(this.TaskBtnInformacaoSistema, SynchronizationBehavior.IgnoreWhileRunning, true);
            
            // Checked after all commands are built. A null argument therefore throws from the
            // constructor only after those commands have been created.
            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter ??
                throw new ArgumentNullException(nameof(fabricaAvisoSistemaPresenter));
        }

        /// <summary>
        /// Presenter cache fields. Each stays null until its button is first pressed and then holds
        /// the instance the factory returned. Dispose relies on the null state to skip screens that
        /// were never opened.
        /// </summary>
        private PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void> inerciaDoCorteDasSecoesViewModel;
        private PresenterBase<EnderecoDaEletronicaViewModel, Void, Void> enderecoDaEletronicaViewModel;
        private PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void> configuracaoSensorPressaoViewModel;


        private PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void> configuracaoAvancadaDeControleViewModel;
        private PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void> configuracaoAvancadaDeValvulaViewModel;
        private PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void> configuracaoDeEnderecoDoComandoViewModel;
        private PresenterBase<ConfigurarTanqueViewModel, Void, Void> configurarTanqueViewModel;
        private PresenterBase<InformacaoDoGpsViewModel, Void, Void> informacaoDoGpsViewModel;
        private PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void> configuracaoDeInstalacaoViewModel;
        private PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void> configurarVelocidadeSimulacaoStartViewModel;
        private PresenterBase<InformacaoDoSistemaViewModel, Void, Void> informacaoDoSistemaViewModel;
        private PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void> pulsosFluxometroDoComandoViewModel;
        /// <summary>
        /// Typed with SessaoDoDispositivo as input, matching its factory. The cached instance
        /// receives a new input on each push instead of keeping the one it had when created.
        /// </summary>
        private PresenterBase<TesteDeCalibracaoDoComandoInformacaoViewModel, SessaoDoDispositivo, Void>
            testeDeCalibracaoDoComandoInformacaoViewModel;
        private PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void> acionamentoManualDoComandoViewModel;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ConfiguracaoSprayer _ConfiguracaoSprayer;
        /// <summary>
        /// The Equals guard means assigning an equal value, or null when the field is already null,
        /// raises no event. Nothing in this class assigns this property, so any value comes from
        /// outside.
        /// </summary>
        public ConfiguracaoSprayer ConfiguracaoSprayer { get => _ConfiguracaoSprayer; set { if (Equals(_ConfiguracaoSprayer, value)) return; _ConfiguracaoSprayer = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConfiguracaoSprayer))); } }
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
        public SynchronizedCommand ComandoBtnInformacaoSistema { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SprayerViewModel _SprayerViewModel;
        /// <summary>
        /// Set once by the constructor. TaskBtnTesteDeCalibracao dereferences it on every press, so
        /// a null value passed to the constructor throws there rather than here.
        /// </summary>
        public SprayerViewModel SprayerViewModel { get => _SprayerViewModel; set { if (Equals(_SprayerViewModel, value)) return; _SprayerViewModel = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SprayerViewModel))); } }

        /// <summary>
        /// Raised by both property setters and directly by TaskBtnAvisoZerarSensorDePressao.
        /// Handlers run on whichever thread the raising code is on.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Disposes the three commands for installation, simulation speed and system information.
        /// It then disposes each cached presenter through an explicit IDisposable cast. Casting a
        /// null reference yields null, so the ?. operator skips any presenter whose button was
        /// never pressed.
        /// </summary>
        public void Dispose()
        {
            // Only these three commands are disposed here. The other twelve commands created in
            // the constructor are not touched by this method.
            this.ComandoBtnConfiguracaoDeInstalacao?.Dispose();
            this.ComandoBtnVelocidadeDeSimulacao?.Dispose();
            this.ComandoBtnInformacaoSistema?.Dispose();

            ((IDisposable)this.inerciaDoCorteDasSecoesViewModel)?.Dispose();
            ((IDisposable)this.enderecoDaEletronicaViewModel)?.Dispose();
            ((IDisposable)this.configuracaoSensorPressaoViewModel)?.Dispose();
            ((IDisposable)this.configuracaoAvancadaDeControleViewModel)?.Dispose();
            ((IDisposable)this.configuracaoAvancadaDeValvulaViewModel)?.Dispose();
            ((IDisposable)this.configuracaoDeEnderecoDoComandoViewModel)?.Dispose();
            ((IDisposable)this.configurarTanqueViewModel)?.Dispose();
            ((IDisposable)this.informacaoDoGpsViewModel)?.Dispose();
            ((IDisposable)this.configuracaoDeInstalacaoViewModel)?.Dispose();
            ((IDisposable)this.configurarVelocidadeSimulacaoStartViewModel)?.Dispose();
            ((IDisposable)this.informacaoDoSistemaViewModel)?.Dispose();
            ((IDisposable)this.pulsosFluxometroDoComandoViewModel)?.Dispose();
            ((IDisposable)this.testeDeCalibracaoDoComandoInformacaoViewModel)?.Dispose();
            ((IDisposable)this.acionamentoManualDoComandoViewModel)?.Dispose();
        }
        /// <summary>
        /// Opens the section cut inertia screen. The pattern is lazy creation on the first press,
        /// then a push of the cached presenter. Every other single-screen button method below
        /// follows the same pattern with its own factory and field.
        /// </summary>
        private async Task TaskBtnInerciaDoCorteDeSecao()
        {
            if (this.inerciaDoCorteDasSecoesViewModel == null)
            {
                this.inerciaDoCorteDasSecoesViewModel = this.fabricaInerciaDoCorteDasSecoesViewModel.Create();
            }
            
            // ConfigureAwait(true) resumes on the captured context. Nothing follows the await, so
            // the method's only observable effect after the push is that its task completes.
            await this.navigationController.PushAsync(this.inerciaDoCorteDasSecoesViewModel).ConfigureAwait(true);
        }

        private async Task TaskBtnEnderecoDaEletronica()
        {
            if (this.enderecoDaEletronicaViewModel == null)
            {
                this.enderecoDaEletronicaViewModel = this.fabricaEnderecoDaEletronicaViewModel.Create();
            }

            await this.navigationController.PushAsync(this.enderecoDaEletronicaViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the pressure sensor configuration screen with the same lazy create-then-push
        /// steps. Dispose later releases the cached instance.
        /// </summary>
        private async Task TaskBtnConfigurarSensorDePressao()
        {
            if (this.configuracaoSensorPressaoViewModel == null)
            {
                this.configuracaoSensorPressaoViewModel = this.fabricaConfiguracaoSensorPressaoViewModel.Create();
            }

            await this.navigationController.PushAsync(this.configuracaoSensorPressaoViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Asks the user to confirm zeroing the pressure sensor. A new warning presenter is pushed
        /// with question-type input. The method returns early on Cancelar, and for any other option
        /// it only raises a change notification for SprayerViewModel.
        /// </summary>
        private async Task TaskBtnAvisoZerarSensorDePressao()
        {
            // A new presenter on every press, never stored in a field. Dispose therefore does not
            // release it, and no state carries over from one prompt to the next.
            var avisoSistemaPresenter = this.fabricaAvisoSistemaPresenter.Create();

            // The input fills the warning type, a title and one text line from ListaTextos. The
            // three remaining text slots are passed as empty strings.
            // WithSync<ResultadoAvisoSistema> turns the push into an awaitable that yields the
            // presenter's result.
            var resltadoAvisoSistemaPresenter = await this.navigationController.PushAsync(
                avisoSistemaPresenter,
                new EntradaAvisoSistema(
                    TipoAvisoSistema.Pergunta,
                    ListaTextos.AvisoZerarSensorPressaoPopUpTitulo,
                    ListaTextos.AvisoZerarSensorPressaoPopUpLinha1,
                    "",
                    "",
                    ""))
                .WithSync<ResultadoAvisoSistema>();

            // Only the Cancelar option leaves early. Every other OpcoesAvisoSistema value falls
            // through to the notification below.
            if (resltadoAvisoSistemaPresenter.OpcaoSelecionada == OpcoesAvisoSistema.Cancelar)
            {
                return;
            }

            // Raises the event with the SprayerViewModel name without changing the property. This
            // bypasses the setter's Equals guard, which would suppress an event for an unchanged
            // value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SprayerViewModel)));
        }

        /// <summary>
        /// Opens the advanced control configuration screen. The presenter is created on the first
        /// press and reused after that.
        /// </summary>
        private async Task TaskBtnControle()
        {
            if (this.configuracaoAvancadaDeControleViewModel == null)
            {
                this.configuracaoAvancadaDeControleViewModel = this.fabricaConfiguracaoAvancadaDeControleViewModel.Create();
            }
            
            await this.navigationController.PushAsync(this.configuracaoAvancadaDeControleViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the advanced valve configuration screen with the same lazy create-then-push steps.
        /// </summary>
        private async Task TaskBtnValvula()
        {
            if (this.configuracaoAvancadaDeValvulaViewModel == null)
            {
                this.configuracaoAvancadaDeValvulaViewModel = this.fabricaConfiguracaoAvancadaDeValvulaViewModel.Create();
            }
            
            await this.navigationController.PushAsync(this.configuracaoAvancadaDeValvulaViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the command address screen. Its presenter is separate from the electronics address
        /// screen opened by TaskBtnEnderecoDaEletronica.
        /// </summary>
        private async Task TaskBtnEndereco()
        {
            if (this.configuracaoDeEnderecoDoComandoViewModel == null)
            {
                this.configuracaoDeEnderecoDoComandoViewModel = this.fabricaConfiguracaoDeEnderecoDoComandoViewModel.Create();
            }
            
            await this.navigationController.PushAsync(this.configuracaoDeEnderecoDoComandoViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the calibration test screen. This is the only button method here whose push
        /// overload also takes an input value.
        /// </summary>
        private async Task TaskBtnTesteDeCalibracao()
        {
            if (this.testeDeCalibracaoDoComandoInformacaoViewModel == null)
            {
                // Only the presenter is cached. The session input is not stored with it, as the
                // existing comment below describes.
                this.testeDeCalibracaoDoComandoInformacaoViewModel = this.fabricaTesteDeCalibracaoDoComandoInformacaoViewModel.Create();
            }
            
            // The device session is read from SprayerViewModel on every press, not when the
            // presenter is created. The reused calibration screen therefore always gets the
            // current session. SprayerViewModel comes through the constructor.
            await navigationController.PushAsync(this.testeDeCalibracaoDoComandoInformacaoViewModel, this.SprayerViewModel.SessaoDoDispositivo).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the flowmeter pulses screen with the same lazy create-then-push steps.
        /// </summary>
        private async Task TaskBtnPulsosDoFluxometro()
        {
            if (this.pulsosFluxometroDoComandoViewModel == null)
            {
                this.pulsosFluxometroDoComandoViewModel = this.fabricaPulsosFluxometroDoComandoViewModel.Create();
            }
            
            await this.navigationController.PushAsync(this.pulsosFluxometroDoComandoViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the manual activation screen. The presenter is created once and reused on each
        /// later press.
        /// </summary>
        private async Task TaskBtnAcionamentoManual()
        {
            if (this.acionamentoManualDoComandoViewModel == null)
            {
                this.acionamentoManualDoComandoViewModel = this.fabricaAcionamentoManualDoComandoViewModel.Create();
            }
            
            await this.navigationController.PushAsync(this.acionamentoManualDoComandoViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the tank configuration screen with the same lazy create-then-push steps.
        /// </summary>
        private async Task TaskBtnConfigurarTanque()
        {
            if (this.configurarTanqueViewModel == null)
            {
                this.configurarTanqueViewModel = this.fabricaConfigurarTanqueViewModel.Create();
            }

            await this.navigationController.PushAsync(this.configurarTanqueViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the GPS information screen with the same lazy create-then-push steps.
        /// </summary>
        private async Task TaskBtnInformacaoDoGps()
        {
            if (this.informacaoDoGpsViewModel == null)
            {
                this.informacaoDoGpsViewModel = this.fabricaInformacaoDoGpsViewModel.Create();
            }

            await this.navigationController.PushAsync(this.informacaoDoGpsViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the installation configuration screen. Its command is one of the three that
        /// Dispose releases.
        /// </summary>
        private async Task TaskBtnConfiguracaoDeInstalacao()
        {
            if (this.configuracaoDeInstalacaoViewModel == null)
            {
                this.configuracaoDeInstalacaoViewModel = this.fabricaConfiguracaoDeInstalacaoViewModel.Create();
            }

            // Uses ConfigureAwait(false), unlike the sibling methods. Since no code follows the
            // await, the only difference is the context on which this method's task completes.
            await this.navigationController.PushAsync(this.configuracaoDeInstalacaoViewModel).ConfigureAwait(false);
        }

        /// <summary>
        /// Opens the simulation speed screen. Its command is also disposed in Dispose, and the
        /// cached presenter is released there too.
        /// </summary>
        private async Task TaskBtnVelocidadeDeSimulacao()
        {
            if (this.configurarVelocidadeSimulacaoStartViewModel == null)
            {
                this.configurarVelocidadeSimulacaoStartViewModel = this.fabricaConfigurarVelocidadeSimulacaoStartViewModel.Create();
            }

            await this.navigationController.PushAsync(this.configurarVelocidadeSimulacaoStartViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Opens the system information screen. The cached presenter is released in Dispose
        /// together with the other cached presenters.
        /// </summary>
        private async Task TaskBtnInformacaoSistema()
        {
            if (this.informacaoDoSistemaViewModel == null)
            {
                this.informacaoDoSistemaViewModel = this.fabricaInformacaoDoSistemaViewModel.Create();
            }
            
            await this.navigationController.PushAsync(this.informacaoDoSistemaViewModel).ConfigureAwait(true);
        }
    }
}
