/*
 * Backs a configuration menu for the sprayer in which each button's command opens one sub-screen
 * by pushing a presenter onto the shared navigation controller. The presenters come from factories
 * handed to the constructor. Each is built lazily on the first press of its button and then kept
 * in a field, so later presses push that same instance again. Dispose releases the installation,
 * simulation-speed and system-information commands and every presenter that was ever created.
 * Presenters for sub-screens that were never opened are still null and are skipped. The sprayer
 * configuration passed in is exposed as a property.
 */
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Presentation.View.UseCase;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Acionamento;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPulverizacaoTransistorVeiculoNenhum
{
    /// <summary>
    /// Keeps one factory field and one cached presenter field for each sub-screen type. Each
    /// private Task method joins one factory/presenter pair to one command, and that trio is the
    /// unit to copy when adding a new sub-screen.
    /// </summary>
    public class ConteudoCentralConfiguracaTransistorVeiculoNenhumViewModel : IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Every Task method pushes onto this one controller, so all sub-screens opened from this
        /// menu go through the same navigation instance.
        /// </summary>
        private readonly NavigationController navigationController;
        /// <summary>
        /// A factory is called only while its matching cached field is null, inside the Task method
        /// for that sub-screen. In normal use that means once per instance of this class.
        /// </summary>
        private readonly Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>> fabricaInerciaDoCorteDasSecoesViewModel;
        private readonly Factory<PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>> fabricaEnderecoDaEletronicaViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>> fabricaConfiguracaoSensorPressaoViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeControleViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeValvulaViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComandoViewModel;
        private readonly Factory<PresenterBase<ConfigurarTanqueViewModel, Void, Void>> fabricaConfigurarTanqueViewModel;
        private readonly Factory<PresenterBase<InformacaoDoGpsViewModel, Void, Void>> fabricaInformacaoDoGpsViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoGpsSprayerViewModel, Void, Void>> fabricaConfiguracaoDoGpsViewModel;
        private readonly Factory<PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void>> fabricaConfiguracaoDeInstalacaoViewModel;
        private readonly Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>> fabricaConfigurarVelocidadeSimulacaoStartViewModel;
        private readonly Factory<PresenterBase<InformacaoDoSistemaViewModel, Void, Void>> fabricaInformacaoDoSistemaViewModel;
        private readonly Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComandoViewModel;
        private readonly Factory<PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void>> fabricaAcionamentoManualDoComandoViewModel;
        /// <summary>
        /// These stay null until their button is first pressed. A non-null field means Dispose will
        /// release that presenter, so replacing a field's value would lose the old instance without
        /// Dispose reaching it.
        /// </summary>
        private PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void> inerciaDoCorteDasSecoesViewModel;
        private PresenterBase<EnderecoDaEletronicaViewModel, Void, Void> enderecoDaEletronicaViewModel;
        private PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void> configuracaoSensorPressaoViewModel;
        private PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void> configuracaoAvancadaDeControleViewModel;
        private PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void> configuracaoAvancadaDeValvulaViewModel;
        private PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void> configuracaoDeEnderecoDoComandoViewModel;
        private PresenterBase<ConfigurarTanqueViewModel, Void, Void> configurarTanqueViewModel;
        private PresenterBase<InformacaoDoGpsViewModel, Void, Void> informacaoDoGpsViewModel;
        /// <summary>
        /// Filled by TaskConfigurarGps from fabricaConfiguracaoDoGpsViewModel and pushed for
        /// ComandoConfigurarGpsSprayer. These names do not follow the pattern of the other fields,
        /// but the three belong together.
        /// </summary>
        private PresenterBase<ConfiguracaoGpsSprayerViewModel, Void, Void> configurarGpsSprayer;
        private PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void> configuracaoDeInstalacaoViewModel;
        private PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void> configurarVelocidadeSimulacaoStartViewModel;
        private PresenterBase<InformacaoDoSistemaViewModel, Void, Void> informacaoDoSistemaViewModel;
        private PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void> pulsosFluxometroDoComandoViewModel;
        private PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void> acionamentoManualDoComandoViewModel;

        /// <summary>
        /// Only stores the configuration, the controller and the factories, then wires each command
        /// to its Task method. No presenter is created here, so no sub-screen is built until its
        /// button is used.
        /// </summary>
        public ConteudoCentralConfiguracaTransistorVeiculoNenhumViewModel(
            ConfiguracaoSprayer configuracaoSprayer, 
            NavigationController navigationController,
            Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>> fabricaInerciaDoCorteDasSecoesViewModel,
            Factory<PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>> fabricaEnderecoDaEletronicaViewModel,
            Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>> fabricaConfiguracaoSensorPressaoViewModel,
            Factory<PresenterBase<ConfigurarTanqueViewModel, Void, Void>> fabricaConfigurarTanqueViewModel,
            Factory<PresenterBase<InformacaoDoGpsViewModel, Void, Void>> fabricaInformacaoDoGpsViewModel,
            Factory<PresenterBase<ConfiguracaoGpsSprayerViewModel, Void, Void>> fabricaConfiguracaoDoGpsViewModel,
            Factory<PresenterBase<ConfiguracaoDeInstalacaoViewModel, Void, Void>> fabricaConfiguracaoDeInstalacaoViewModel,
            Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComandoViewModel,
            Factory<PresenterBase<AcionamentoManualDoComandoViewModel, Void, Void>> fabricaAcionamentoManualDoComandoViewModel,
            Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeControleViewModel,
            Factory<PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeValvulaViewModel,
            Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComandoViewModel,
            Factory<PresenterBase<ConfiguracaoAvancadaDeValvulaViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeValvulaViewModel1,
            Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComandoViewModel1,
            Factory<PresenterBase<ConfigurarVelocidadeSimulacaoStartViewModel, Void, Void>> fabricaConfigurarVelocidadeSimulacaoStartViewModel,
            Factory<PresenterBase<InformacaoDoSistemaViewModel, Void, Void>> fabricaInformacaoDoSistemaViewModel)
        {
            this.ConfiguracaoSprayer = configuracaoSprayer;
            this.navigationController = navigationController;
            this.fabricaConfiguracaoDeInstalacaoViewModel = fabricaConfiguracaoDeInstalacaoViewModel;
            this.fabricaConfigurarVelocidadeSimulacaoStartViewModel = fabricaConfigurarVelocidadeSimulacaoStartViewModel;
            this.fabricaInformacaoDoSistemaViewModel = fabricaInformacaoDoSistemaViewModel;
            this.fabricaInformacaoDoGpsViewModel = fabricaInformacaoDoGpsViewModel;
            this.fabricaConfigurarTanqueViewModel = fabricaConfigurarTanqueViewModel;
            this.fabricaPulsosFluxometroDoComandoViewModel = fabricaPulsosFluxometroDoComandoViewModel;
            this.fabricaAcionamentoManualDoComandoViewModel = fabricaAcionamentoManualDoComandoViewModel;
            this.fabricaConfiguracaoAvancadaDeControleViewModel = fabricaConfiguracaoAvancadaDeControleViewModel;
            this.fabricaConfiguracaoAvancadaDeValvulaViewModel = fabricaConfiguracaoAvancadaDeValvulaViewModel;
            this.fabricaConfiguracaoDeEnderecoDoComandoViewModel = fabricaConfiguracaoDeEnderecoDoComandoViewModel;
            this.fabricaConfiguracaoSensorPressaoViewModel = fabricaConfiguracaoSensorPressaoViewModel;
            this.fabricaInerciaDoCorteDasSecoesViewModel = fabricaInerciaDoCorteDasSecoesViewModel;
            this.fabricaEnderecoDaEletronicaViewModel = fabricaEnderecoDaEletronicaViewModel;
            this.fabricaConfiguracaoDoGpsViewModel = fabricaConfiguracaoDoGpsViewModel;
            // Each command gets the opening method as a delegate. The method runs only when the
            // command executes, not during construction.
            ComandoBtnInerciaDoCorteDeSecao = new SynchronizedCommand(TaskBtnInerciaDoCorteDeSecao);
            ComandoBtnEnderecoDaEletronica = new SynchronizedCommand(TaskBtnEnderecoDaEletronica);
            ComandoBtnConfigurarSensorDePressao = new SynchronizedCommand(TaskBtnConfigurarSensorDePressao);
            ComandoBtnControle = new SynchronizedCommand(TaskBtnControle);
            ComandoBtnValvula = new SynchronizedCommand(TaskBtnValvula);
            ComandoBtnEndereco = new SynchronizedCommand(TaskBtnEndereco);
            ComandoBtnPulsosDoFluxometro = new SynchronizedCommand(TaskBtnPulsosDoFluxometro);
            ComandoBtnAcionamentoManual = new SynchronizedCommand(TaskBtnAcionamentoManual);
            ComandoBtnConfigurarTanque = new SynchronizedCommand(TaskBtnConfigurarTanque);
            ComandoBtnInformacaoDoGps = new SynchronizedCommand(TaskBtnInformacaoDoGps);
            // This is the one command without the Btn prefix, and its method is TaskConfigurarGps
            // rather than a TaskBtn name.
            ComandoConfigurarGpsSprayer = new SynchronizedCommand(TaskConfigurarGps);
            ComandoBtnConfiguracaoDeInstalacao = new SynchronizedCommand(TaskBtnConfiguracaoDeInstalacao);
            ComandoBtnVelocidadeDeSimulacao = new SynchronizedCommand(TaskBtnVelocidadeDeSimulacao);
            ComandoBtnInformacaoSistema = new SynchronizedCommand(TaskBtnInformacaoSistema);
        }

        /// <summary>
        /// Unlike the get-only property on the navigation view model, this one can be reassigned.
        /// Assigning it does not raise PropertyChanged, because it is an auto-property.
        /// </summary>
        public ConfiguracaoSprayer ConfiguracaoSprayer { get; set; }

        public SynchronizedCommand ComandoBtnInerciaDoCorteDeSecao { get; }

        public SynchronizedCommand ComandoBtnEnderecoDaEletronica { get; }

        public SynchronizedCommand ComandoBtnConfigurarSensorDePressao { get; }

        public SynchronizedCommand ComandoBtnAvisoZerarSensorDePressao { get; }

        public SynchronizedCommand ComandoBtnControle { get; }

        public SynchronizedCommand ComandoBtnValvula { get; }

        public SynchronizedCommand ComandoBtnEndereco { get; }

        /// <summary>
        /// Declared to satisfy INotifyPropertyChanged. No member of this class raises it, so bound
        /// values only refresh from other sources.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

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
        /// Can be called before any button was pressed. The null-conditional calls skip commands
        /// that are null and presenters that were never created.
        /// </summary>
        public void Dispose()
        {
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
            ((IDisposable)this.configurarGpsSprayer)?.Dispose();
            ((IDisposable)this.configuracaoDeInstalacaoViewModel)?.Dispose();
            ((IDisposable)this.configurarVelocidadeSimulacaoStartViewModel)?.Dispose();
            ((IDisposable)this.informacaoDoSistemaViewModel)?.Dispose();
            ((IDisposable)this.pulsosFluxometroDoComandoViewModel)?.Dispose();
            ((IDisposable)this.acionamentoManualDoComandoViewModel)?.Dispose();
        }

        /// <summary>
        /// Every Task method below follows the same lazy create-then-push pattern. Trace: the first
        /// press finds the field null, calls Create and caches the result, then pushes it. A second
        /// press finds the field set, skips Create and pushes the same object. So Create runs once
        /// and PushAsync runs twice with one instance, which keeps whatever state the sub-screen
        /// held.
        /// </summary>
        private async Task TaskBtnInerciaDoCorteDeSecao()
        {
            // This null check is the only guard against building a second presenter for this
            // sub-screen.
            if (inerciaDoCorteDasSecoesViewModel == null)
            {
                inerciaDoCorteDasSecoesViewModel = this.fabricaInerciaDoCorteDasSecoesViewModel.Create();
            }
            // The push is awaited after WithSync is applied to it, so the task returned here
            // completes only after that awaited push does.
            await navigationController.PushAsync(inerciaDoCorteDasSecoesViewModel).WithSync();
        }

        /// <summary>
        /// Same lazy pattern, for the electronics-address sub-screen, cached in
        /// enderecoDaEletronicaViewModel.
        /// </summary>
        private async Task TaskBtnEnderecoDaEletronica()
        {
            if (enderecoDaEletronicaViewModel == null)
            {
                enderecoDaEletronicaViewModel = this.fabricaEnderecoDaEletronicaViewModel.Create();
            }
            await navigationController.PushAsync(enderecoDaEletronicaViewModel).WithSync();
        }

        /// <summary>
        /// Same lazy pattern, for the pressure-sensor configuration sub-screen, reached through
        /// ComandoBtnConfigurarSensorDePressao.
        /// </summary>
        private async Task TaskBtnConfigurarSensorDePressao()
        {
            if (configuracaoSensorPressaoViewModel == null)
            {
                configuracaoSensorPressaoViewModel = this.fabricaConfiguracaoSensorPressaoViewModel.Create();
            }
            await navigationController.PushAsync(configuracaoSensorPressaoViewModel).WithSync();
        }

        /// <summary>
        /// Backs ComandoBtnControle and uses the advanced-control factory. The command name is
        /// shorter than the presenter's type name.
        /// </summary>
        private async Task TaskBtnControle()
        {
            if (configuracaoAvancadaDeControleViewModel == null)
            {
                configuracaoAvancadaDeControleViewModel = this.fabricaConfiguracaoAvancadaDeControleViewModel.Create();
            }
            await navigationController.PushAsync(configuracaoAvancadaDeControleViewModel).WithSync();
        }

        /// <summary>
        /// Backs ComandoBtnValvula. It reads only fabricaConfiguracaoAvancadaDeValvulaViewModel,
        /// the factory the constructor stores for this sub-screen.
        /// </summary>
        private async Task TaskBtnValvula()
        {
            if (configuracaoAvancadaDeValvulaViewModel == null)
            {
                configuracaoAvancadaDeValvulaViewModel = this.fabricaConfiguracaoAvancadaDeValvulaViewModel.Create();
            }
            await navigationController.PushAsync(configuracaoAvancadaDeValvulaViewModel).WithSync();
        }

        /// <summary>
        /// Backs ComandoBtnEndereco with the command-address factory. This is separate from
        /// TaskBtnEnderecoDaEletronica, which uses a different presenter type.
        /// </summary>
        private async Task TaskBtnEndereco()
        {
            if (configuracaoDeEnderecoDoComandoViewModel == null)
            {
                configuracaoDeEnderecoDoComandoViewModel = this.fabricaConfiguracaoDeEnderecoDoComandoViewModel.Create();
            }
            await navigationController.PushAsync(configuracaoDeEnderecoDoComandoViewModel).WithSync();
        }

        /// <summary>
        /// Same lazy pattern, for the flowmeter-pulses sub-screen, cached in
        /// pulsosFluxometroDoComandoViewModel.
        /// </summary>
        private async Task TaskBtnPulsosDoFluxometro()
        {
            if (pulsosFluxometroDoComandoViewModel == null)
            {
                pulsosFluxometroDoComandoViewModel = this.fabricaPulsosFluxometroDoComandoViewModel.Create();
            }
            await navigationController.PushAsync(pulsosFluxometroDoComandoViewModel).WithSync();
        }

        /// <summary>
        /// Same lazy pattern, for the manual-actuation sub-screen, reached through
        /// ComandoBtnAcionamentoManual.
        /// </summary>
        private async Task TaskBtnAcionamentoManual()
        {
            if (acionamentoManualDoComandoViewModel == null)
            {
                acionamentoManualDoComandoViewModel = this.fabricaAcionamentoManualDoComandoViewModel.Create();
            }
            await navigationController.PushAsync(acionamentoManualDoComandoViewModel).WithSync();
        }

        /// <summary>
        /// Same lazy pattern, for the tank configuration sub-screen, cached in
        /// configurarTanqueViewModel.
        /// </summary>
        private async Task TaskBtnConfigurarTanque()
        {
            if (configurarTanqueViewModel == null)
            {
                configurarTanqueViewModel = this.fabricaConfigurarTanqueViewModel.Create();
            }
            await navigationController.PushAsync(configurarTanqueViewModel).WithSync();
        }

        /// <summary>
        /// Opens the GPS information presenter. It is cached apart from the GPS configuration
        /// presenter that TaskConfigurarGps pushes, so each keeps its own instance.
        /// </summary>
        private async Task TaskBtnInformacaoDoGps()
        {
            if (informacaoDoGpsViewModel == null)
            {
                informacaoDoGpsViewModel = this.fabricaInformacaoDoGpsViewModel.Create();
            }
            await navigationController.PushAsync(informacaoDoGpsViewModel).WithSync();
        }

        /// <summary>
        /// Checks and fills configurarGpsSprayer with fabricaConfiguracaoDoGpsViewModel. The field,
        /// the factory and the method follow different naming, so a change here has to keep all
        /// three in step.
        /// </summary>
        private async Task TaskConfigurarGps()
        {
            if (configurarGpsSprayer == null)
            {
                configurarGpsSprayer = this.fabricaConfiguracaoDoGpsViewModel.Create();
            }
            await navigationController.PushAsync(configurarGpsSprayer).WithSync();
        }

        /// <summary>
        /// Same lazy pattern, for the installation configuration sub-screen. Its command is one of
        /// the three that Dispose releases.
        /// </summary>
        private async Task TaskBtnConfiguracaoDeInstalacao()
        {
            if (configuracaoDeInstalacaoViewModel == null)
            {
                configuracaoDeInstalacaoViewModel = this.fabricaConfiguracaoDeInstalacaoViewModel.Create();
            }
            await navigationController.PushAsync(configuracaoDeInstalacaoViewModel).WithSync();
        }

        /// <summary>
        /// Same lazy pattern, for the simulation-speed sub-screen, reached through
        /// ComandoBtnVelocidadeDeSimulacao, which Dispose also releases.
        /// </summary>
        private async Task TaskBtnVelocidadeDeSimulacao()
        {
            if (configurarVelocidadeSimulacaoStartViewModel == null)
            {
                configurarVelocidadeSimulacaoStartViewModel = this.fabricaConfigurarVelocidadeSimulacaoStartViewModel.Create();
            }
            await navigationController.PushAsync(configurarVelocidadeSimulacaoStartViewModel).WithSync();
        }

        /// <summary>
        /// Same lazy pattern, for the system-information sub-screen. Its command is the last of the
        /// three that Dispose releases.
        /// </summary>
        private async Task TaskBtnInformacaoSistema()
        {
            if (informacaoDoSistemaViewModel == null)
            {
                informacaoDoSistemaViewModel = this.fabricaInformacaoDoSistemaViewModel.Create();
            }
            await navigationController.PushAsync(informacaoDoSistemaViewModel).WithSync();
        }
    }
}
