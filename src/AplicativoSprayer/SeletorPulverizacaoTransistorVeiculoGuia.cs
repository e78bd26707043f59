/*
 * View model behind the sprayer screen that pairs a transistor pulverization controller with a
 * guided vehicle controller. It owns four central content view models (configuration, navigation,
 * operation, report), gives each a back reference to itself, and switches between them through
 * ConteudoAtual and EnumTiposDeTelas. Button commands either forward to commands on the controller
 * models or toggle menu flags on the navigation view model. When a run starts, it initializes the
 * sprayer controller, sets up the file-based position sensor, and then restarts the controllers.
 * If controllers already exist, the restart goes through finalization and the
 * ControladorFinalizado bus notice. Point A and B presses ask for confirmation once the vehicle
 * controller has reported that point.
 */
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoTransistor;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.EnumTelas;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.PopUp;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Presentation.View.UseCase;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.DispositivoAplicativos;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloPulverizacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.Controladores.Eventos;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado.ModuloBasico;
using Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Validation;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Threading;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer
{
    /// <summary>
    /// Adds screen switching, guidance buttons and restart handling on top of the base class, which
    /// receives the bus, dialog, synchronization context, navigation controller and both controller
    /// models.
    /// </summary>
    public class SeletorPulverizacaoTransistorVeiculoGuia : PulverizacaoTransistorVeiculoGuia, ISeletorModeloApresentacaoSprayer
    {
        /// <summary>
        /// Content shown first and also the content used by ExibirIndicadores;
        /// configuracao.SprayerViewModel is the object that initializes the sprayer controller in
        /// OnRunStarting.
        /// </summary>
        private readonly ConteudoCentralConfiguracaoTransistorViewModel configuracao;
        private readonly ConteudoCentralNavegacaoTransistorViewModel	navegacao;
        private readonly ConteudoCentralOperacaoTransistorViewModel     operacao;
        private readonly ConteudoCentralRelatorioTransistorViewModel    relatorio;
        private readonly MessageDialog messageDialog;
        private readonly ImmutableDisposableContainer disposables;
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;
        private readonly Factory<PresenterBase<PaginaListaDeLinhasCurvaPopUpViewModel, Void, Void>> fabricaPaginaListaDeLinhasCurva;
        private readonly Factory<PresenterBase<PaginaListaDeLinhasRetaPopUpViewModel, Void, Void>> fabricaPaginaListaDeLinhasReta;

        /// <summary>
        /// Pending-restart request shared by two methods. ReiniciarControlador sets it when a
        /// controller still exists, and EventoDispositivoControladorFinalizado clears it. While it
        /// is false, finish notices are ignored.
        /// </summary>
        private bool reiniciarDispositivoTrabalhando;

        /// <summary>
        /// Set to true by the vehicle controller events and never reset in this class. After a
        /// point is reported, every later press of its button goes through the confirmation dialog.
        /// </summary>
        private bool pontoACriado;
        private bool pontoBCriado;

        private IModeloApresentacaoConteudoPrincipal conteudoAtual;
        private ICommand exibirTrabalho;
        private ICommand exibirDose;
        private ICommand sair;
        /// <summary>
        /// Tracks which screen is shown. Only the Exibir tasks change it, and ExibirIndicadores
        /// leaves it as it was.
        /// </summary>
        private EnumTiposDeTelas enumTiposDeTelas;

        public SeletorPulverizacaoTransistorVeiculoGuia(Bus bus,
                                         MessageDialog messageDialog, System.Threading.SynchronizationContext synchronizationContext, 
                                         Presentation.View.NavigationController navigationController,
                                         ConteudoCentralConfiguracaoTransistorViewModel conteudoCentralConfiguracaoViewModel,
                                         ConteudoCentralNavegacaoTransistorViewModel conteudoCentralNavegacaoViewModel,      
                                         ConteudoCentralOperacaoTransistorViewModel conteudoCentralOperacaoViewModel,
                                         ConteudoCentralRelatorioTransistorViewModel conteudoCentralRelatorioTransistorViewModel,
                                         ModeloAplicacaoControladorPulverizacaoTransistor pulverizacao,
                                         ModeloAplicacaoControladorVeiculoGuia veiculo,
                                         Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter, Factory<PresenterBase<PaginaListaDeLinhasCurvaPopUpViewModel, Void, Void>> fabricaPaginaListaDeLinhasCurva, Factory<PresenterBase<PaginaListaDeLinhasRetaPopUpViewModel, Void, Void>> fabricaPaginaListaDeLinhasReta) : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
        {
            // Only bus is checked here. A null content view model fails a few lines below, when
            // its ConfiguracaoSprayer is assigned.
            Requires.NotNull(bus, nameof(bus));
            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter;
            this.fabricaPaginaListaDeLinhasCurva = fabricaPaginaListaDeLinhasCurva;
            this.fabricaPaginaListaDeLinhasReta = fabricaPaginaListaDeLinhasReta;
            this.messageDialog = messageDialog;
            configuracao = conteudoCentralConfiguracaoViewModel;
            navegacao    = conteudoCentralNavegacaoViewModel;
            operacao     = conteudoCentralOperacaoViewModel;
            relatorio    = conteudoCentralRelatorioTransistorViewModel;

            // Each content view model gets this selector as ConfiguracaoSprayer, so it can reach
            // the shared controller models and the monitor through
            // ISeletorModeloApresentacaoSprayer.
            configuracao.ConfiguracaoSprayer = this;
            operacao.ConfiguracaoSprayer     = this;
            navegacao.ConfiguracaoSprayer    = this;
            relatorio.ConfiguracaoSprayer    = this;

            // Holds the four contents in the order configuration, navigation, operation, report.
            // ConteudoAtual is only ever set to one of these four fields.
            ConteudosPrincipais = new ObservableCollection<IModeloApresentacaoConteudoPrincipal>()
            {
                configuracao,
                navegacao,
                operacao,
                relatorio
            };
            // Each command wraps a method that returns a Task. Many of them just execute a command
            // on a controller model with a throwaway argument and complete at once.
            ExibirConfiguracao = new SynchronizedCommand(TaskExibirConfiguracao);
            ExibirIndicadores = new SynchronizedCommand(TarefaExibirIndicadores);
            ExibirOperacao = new SynchronizedCommand(TarefaExibirOperacao);
            ExibirNavegacao = new SynchronizedCommand(TarefaExibirNavegacao);
            ExibirRelatorio = new SynchronizedCommand(TarefaExibirRelatorio);
            ConfigurarSecaoPulverizacao = new SynchronizedCommand(TaskSecoesPulverizacao);
            BotaoPower = new SynchronizedCommand(TaskComandoBotaoPower);
            BotaoRealinhar = new SynchronizedCommand(TaskRealinhar);
            BotaoBandeira = new SynchronizedCommand(TaskBotaoBandeira);
            BotaoRetaAB = new SynchronizedCommand(TaskComandoRetaAb);
            BotaoCurvaAB = new SynchronizedCommand(TaskComandoCurvaAb);
            BotaoPontoA = new SynchronizedCommand(TaskMarcarPontoA);
            BotaoPontoB = new SynchronizedCommand(TaskMarcarPontoB);
            BotaoApagarLinhaTiroReto = new SynchronizedCommand(TaskComandoApagarLinhaTiroReto);
            BotaoCurvaLivre = new SynchronizedCommand(TaskComandoCurvaLivre);
            BotaoPilotoAutomatico = new SynchronizedCommand(TaskPilotoAutomatico);
            BotaoBussola = new SynchronizedCommand(TaskAbrirFecharBussolaTiroReto);
            // The alignment command is executed with null and needs no wrapper method of its own.
            BotaoAlinharTiroReto = new SynchronizedCommand(() => ModeloAplicacaoControladorVeiculoGuia.ComandoAlinharTiroReto.Execute(null));
            BotaoBordadura = new SynchronizedCommand(TaskBordadura);
            BotaoGravarCurvaLivre = new SynchronizedCommand(TaskGravarCurvaLivre);
            BotaoGerenciarABCurva = new SynchronizedCommand(TaskExibirBuscaGerenciarLinhaABCurva);
            BotaoGerenciarABReta = new SynchronizedCommand(TaskExibirBuscaGerenciarLinhaABReta);
            BotaoMargemBordadura = new SynchronizedCommand(TaskMargemBordadura);
            BotaoRealinharBordadura = new SynchronizedCommand(TaskRealinharBordadura);
            BotaoOcultarBandeira = new SynchronizedCommand(TaskBotaoOcultarExibirBandeira);
            BotaoCriarBandeira = new SynchronizedCommand(TaskBotaoCriarBandeira);
            // Goes through the Sair setter, so PropertyChanged for Sair is raised once during
            // construction.
            Sair = new SynchronizedCommand(TaskVoltar);
            // Called directly so that the configuration content and EnumTiposDeTelas.Configuracao
            // are in place before any binding reads them.
            TaskExibirConfiguracao();
            // The vehicle controller reports each point it marks, so later presses ask first.
            veiculo.PontoACriado += EventPontoACriado;
            veiculo.PontoBCriado += EventPontoBCriado;

            // Holds the bus subscriptions. All of them are released together in Dispose.
            disposables = new ImmutableDisposableContainer();
            // Subscribes to controller finish notices. These drive the restart that
            // ReiniciarControlador requests. The subscription lasts until Dispose.
            disposables.Add(bus.RegisterEventHandler<ControladorFinalizado>(new TransientEventMessageHandler<ControladorFinalizado>(EventoDispositivoControladorFinalizado)));
        }

        /// <summary>
        /// The content the view shows in the central area. Assigning the same instance again raises
        /// no notification.
        /// </summary>
        public IModeloApresentacaoConteudoPrincipal ConteudoAtual
        {
            get { return conteudoAtual; }
            set
            {
                // The static Object.Equals accepts null on either side, so clearing or setting
                // from null works without a null check.
                if (Object.Equals(conteudoAtual, value)) return;
                conteudoAtual = value;
                OnPropertyChanged(nameof(ConteudoAtual));
            }
        }
        public ObservableCollection<IModeloApresentacaoConteudoPrincipal> ConteudosPrincipais { get; }
        public ICommand ConfigurarSecaoPulverizacao { get; }
        public ICommand Voltar { get; }
        public ICommand ExibirIndicadores { get; }
        public ICommand BotaoMargemBordadura { get; }
        public ICommand BotaoRealinharBordadura { get; }
        public ICommand BotaoGerenciarABReta { get; }
        public ICommand BotaoGravarCurvaLivre { get; }
        public ICommand BotaoTesoura { get; }
        public ICommand BotaoMostrarOcultarMargemBordadura { get; }
        public ICommand BotaoReajustar { get; }
        public ICommand BotaoGerenciarABCurva { get; }
        public ICommand BotaoBussola { get; }
        public ICommand BotaoBordadura { get; }
        public ICommand BotaoCriarBordadura { get; }
        public ICommand BotaoOcultarBordadura { get; }
        public ICommand BotaoAlinharTiroReto { get; }
        /// <summary>
        /// The only settable command besides Sair. Its setter skips notification when the same
        /// command instance is assigned again.
        /// </summary>
        public ICommand ExibirTrabalho
        {
            get { return exibirTrabalho; }
            set
            {
                if (Object.Equals(exibirTrabalho, value)) return;
                exibirTrabalho = value;
                OnPropertyChanged(nameof(ExibirTrabalho));
            }
        }
        public ICommand ExibirDose
        {
            get { return exibirDose; }
            set
            {
                if (Object.Equals(exibirDose, value)) return;
                exibirDose = value;
                OnPropertyChanged(nameof(ExibirDose));
            }
        }
        public ICommand ExibirOperacao { get; }
        public ICommand BotaoPilotoAutomatico { get; }
        public ICommand ExibirRelatorio { get; }
        public ICommand BotaoCurvaLivre { get; }
        public ICommand ExibirConfiguracao { get; }
        public ICommand ExibirNavegacao { get; }
        public ICommand BotaoRealinhar { get; }
        public ICommand BotaoPontoA { get; }
        public ICommand BotaoPontoB { get; }
        public ICommand BotaoRetaAB { get; }
        public ICommand BotaoCurvaAB { get; }
        public ICommand BotaoApagarLinhaTiroReto { get; }
        public ICommand BotaoPower { get; }
        public ICommand BotaoVoltarMenu { get; }
        public ICommand BotaoCriarBandeira { get; }
        public ICommand BotaoOcultarBandeira { get; }
        public ICommand BotaoBandeira { get; }
        public ICommand Sair
        {
            get { return sair; }
            set
            {
                if (Object.Equals(sair, value)) return;
                sair = value;
                OnPropertyChanged(nameof(Sair));
            }
        }
        public ICommand BotaoMarcar { get; }
        /// <summary>
        /// Enum values are compared with ==, so selecting the screen already shown raises no
        /// PropertyChanged.
        /// </summary>
        public EnumTiposDeTelas EnumTiposDeTelas
        {
            get { return enumTiposDeTelas; }
            set
            {
                if (enumTiposDeTelas == value) return;
                enumTiposDeTelas = value;
                OnPropertyChanged(nameof(EnumTiposDeTelas));
            }
        }

        /// <summary>
        /// Explicit interface implementation that hands the base class monitor to the content view
        /// models, which see this class only as ISeletorModeloApresentacaoSprayer.
        /// </summary>
        MonitorDispositivos ISeletorModeloApresentacaoSprayer.MonitorDispositivos => base.MonitorDispositivos;

        private Task TaskSecoesPulverizacao()
        {
            return Task.CompletedTask;
        }


        /// <summary>
        /// Leaves the screen. If a pulverization controller exists, it is switched off when running
        /// and then finalized before the page is popped. The vehicle controller is not touched
        /// here.
        /// </summary>
        private async Task TaskVoltar()
        {
            if (ModeloAplicacaoControladorPulverizacaoTransistor != null)
            {
                if (ModeloAplicacaoControladorPulverizacaoTransistor.Controlador != null)
                {
                    // The status command runs only while Status is true. A controller that is
                    // already stopped is therefore finalized as is, without the command running
                    // first.
                    if (ModeloAplicacaoControladorPulverizacaoTransistor.Controlador.StatusControlador.Status)
                        ModeloAplicacaoControladorPulverizacaoTransistor.ComandoAlteraStatus.Execute(null);

                    ModeloAplicacaoControladorPulverizacaoTransistor.ComandoFinalizar.Execute(null);
                }
            }

            // The pop happens on every path, including when the model or its controller is null.
            await NavigationController.PopAsync(this).WithSync();
        }

        private Task TaskPilotoAutomatico()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The throwaway object is only an argument for Execute. Nothing in this class reads it
        /// afterwards.
        /// </summary>
        private Task TaskGravarCurvaLivre()
        {
            ModeloAplicacaoControladorVeiculoGuia.ComandoGravarCurvaLivre.Execute(new Object());
            return Task.CompletedTask;
        }

        private Task TaskMargemBordadura()
        {
            return Task.CompletedTask;
        }

        private async Task TaskRealinharBordadura()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Creates a new list presenter on every press and waits for the pushed page before the
        /// task completes.
        /// </summary>
        private async Task TaskExibirBuscaGerenciarLinhaABCurva()
        {
            await NavigationController.PushAsync(fabricaPaginaListaDeLinhasCurva.Create()).WithSync();
        }

        /// <summary>
        /// Runs the same ComandoMarcarBandera as TaskBotaoBandeira, so BotaoCriarBandeira and
        /// BotaoBandeira behave the same.
        /// </summary>
        private Task TaskBotaoCriarBandeira()
        {
            ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarBandera.Execute(new Object());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns false without a dialog for a null session. Otherwise it asks the simulated
        /// component over the bus to use a file-based position sensor for this device. Any reply
        /// other than Aceito shows an error dialog with the reply name and returns false.
        /// OnRunStarting uses the result to decide whether to restart the controllers.
        /// </summary>
        public async Task<bool> InicializarSetupArquivo(SessaoDoDispositivo sessaoDoDispositivo)
        {

            if (sessaoDoDispositivo == null) return false;

            AvisosComponenteSimulado avisoSimulador = await Bus.Send(new AlterarSensorPosicaoArquivo(sessaoDoDispositivo.Identidade.IdentidadeDispositivo, 50, String.Empty)).WithSync();

            if (avisoSimulador != AvisosComponenteSimulado.Aceito)
            {
                // The dialog task is awaited before false is returned, so the caller continues
                // only after ShowAsync completes.
                await messageDialog.ShowAsync("Erro ao iniciar Simulador de Sensor de Posicao", avisoSimulador.ToString(), EventLevel.Error).WithSync();
                return false;
            }

            return true;
        }


        /// <summary>
        /// Configures the precise serial position sensor for the vehicle. It reads, or first
        /// creates, the vehicle app-device record, raises a stored 9600 baud rate to 115200 and
        /// saves it, then sends the sensor setup built from the stored values or from defaults.
        /// </summary>
        public async Task InicializarSetupPortaSerialVeiculo(SessaoDoDispositivo sessaoDoDispositivo)
        {
            Requires.NotNull(sessaoDoDispositivo, nameof(sessaoDoDispositivo));

            
            var consultaDispAplicativo = await RepositorioDispositivoAplicativoVeiculo.ObterOuInicializar(Bus, SessaoDoDispositivo.Identidade.IdentidadeDispositivo, SessaoDoDispositivo.Identidade.IdentidadeDispositivo).WithSync();

            AvisosComponenteSimulado avisoSimulador;
            if (consultaDispAplicativo.TryGetValue(out DispositivoAplicativo<ParametrosAplicativoVeiculo> dispositivoAplicativo, out AvisosDispositivoAplicativo aviso))
            {
                // Example: a stored 9600 becomes 115200 and is saved before the message is sent,
                // so the sensor is configured at 115200. Any other stored value is used unchanged,
                // and a null one falls back to 115200 below.
                if (dispositivoAplicativo.Parametros.Baudrate == 9600)
                {
                    dispositivoAplicativo.Parametros.Baudrate = 115200;
                    // The setup message below reads the in-memory parameters, which already hold
                    // 115200, and does not inspect this save result.
                    var resultado = await RepositorioDispositivoAplicativoVeiculo.Alterar(Bus, ModeloAplicacaoControladorVeiculo.SessaoDoDispositivo.Identidade.IdentidadeDispositivo, dispositivoAplicativo).WithSync();
                }
                // Port, baud rate and antenna fall back to their defaults one by one. A record
                // with only a null port still keeps its own baud rate and antenna type.
                avisoSimulador = await Bus.Send(new AlterarSensorPosicaoPrecisoSerial(sessaoDoDispositivo.Identidade.IdentidadeDispositivo, true, dispositivoAplicativo.Parametros.Porta ?? "dev/ttyHSL1", dispositivoAplicativo.Parametros.Baudrate ?? 115200, true, dispositivoAplicativo.Parametros.TipoAntena ?? TipoSensorPosicao.TRIMBLE_BX992)).WithSync();
            }
            else
            { 
                // When no record is obtained, all three defaults are used, the same values as the
                // fallbacks above.
                avisoSimulador = await Bus.Send(new AlterarSensorPosicaoPrecisoSerial(sessaoDoDispositivo.Identidade.IdentidadeDispositivo, true, "dev/ttyHSL1", 115200, true, TipoSensorPosicao.TRIMBLE_BX992)).WithSync();
            }

            // Unlike InicializarSetupArquivo, a rejection is shown to the user but not returned,
            // so the caller continues either way.
            if (avisoSimulador != AvisosComponenteSimulado.Aceito)
            {
                await MessageDialog.ShowAsync("Erro ao iniciar Simulador de Sensor de Posicao Serial", avisoSimulador.ToString(), EventLevel.Error).WithSync();
            }
        }

        private async Task TaskExibirBuscaGerenciarLinhaABReta()
        {
            await NavigationController.PushAsync(fabricaPaginaListaDeLinhasReta.Create()).WithSync();
        }

        /// <summary>
        /// The navigation view model owns the flag visibility state. This only forwards the press.
        /// </summary>
        private Task TaskBotaoOcultarExibirBandeira()
        {
            navegacao.ComandoOcultarExibirBandeira.Execute(new Object());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Order matters here: base start-up, then sprayer controller initialization, then the file
        /// sensor setup. The restart runs only if the sensor setup was accepted, so a null session
        /// or a rejected sensor leaves the controllers as they were.
        /// </summary>
        protected override async Task OnRunStarting(SessaoDoDispositivo input)
        {
            await base.OnRunStarting(input);
            await configuracao.SprayerViewModel.InicializarControlador(input).WithSync();
            if(!await InicializarSetupArquivo(input))
                return;

            ReiniciarControlador();
        }

        /// <summary>
        /// MenuBussola on the navigation view model is the only open or closed state. It is flipped
        /// before the matching vehicle command runs, with null to open and false to close.
        /// </summary>
        private Task TaskAbrirFecharBussolaTiroReto()
        {
            if (!navegacao.MenuBussola)
            {
                navegacao.MenuBussola = true;
                ModeloAplicacaoControladorVeiculoGuia.ComandoAbrirBussolaTiroRecto.Execute(null);
            }
            else
            {
                navegacao.MenuBussola = false;
                ModeloAplicacaoControladorVeiculoGuia.ComandoFecharBussolaTiroRecto.Execute(false);
            }

            return Task.CompletedTask;
        }


        private Task TaskComandoApagarLinhaTiroReto()
        {
            ModeloAplicacaoControladorVeiculoGuia.ComandoApagarTiroReto.Execute(new Object());
            return Task.CompletedTask;
        }

        private Task TaskComandoCurvaLivre()
        {
            ModeloAplicacaoControladorVeiculoGuia.ComandoTipoDeLinhaCurvaLivre.Execute(new Object());
            return Task.CompletedTask;
        }

        private Task TaskComandoCurvaAb()
        {
            ModeloAplicacaoControladorVeiculoGuia.ComandoTipoDeLinhaCurvaAb.Execute(new Object());
            return Task.CompletedTask;
        }

        /// <summary>
        /// The first press marks B directly. After PontoBCriado has fired, a Cancel-type system
        /// notice is shown, and B is marked again only if Ok is chosen; any other choice keeps the
        /// existing point. If the controller never raises the event, every press marks without
        /// asking.
        /// </summary>
        private async Task TaskMarcarPontoB()
        {
            if (!pontoBCriado)
            {
                ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarPontoB.Execute(new Object());
            }
            else
            {
                AvisoSistemaPresenter avisoSistemaPresenter = fabricaAvisoSistemaPresenter.Create();
                ResultadoAvisoSistema resultadoAvisoSistemaPresenter = await NavigationController.PushAsync(avisoSistemaPresenter, new EntradaAvisoSistema(TipoAvisoSistema.Cancelar, "Nova marcação de ponto", $"Deseja fazer uma nova marcação de Ponto B", String.Empty, String.Empty, String.Empty)).WithSync();
                if (resultadoAvisoSistemaPresenter.OpcaoSelecionada == OpcoesAvisoSistema.Ok)
                {
                    ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarPontoB.Execute(new Object());
                }
            }
        }

        /// <summary>
        /// Switches to the stored synchronization context before flipping the flag, so the
        /// navigation property changes on that context and not on whatever thread ran the command.
        /// </summary>
        private async Task TaskBordadura()
        {
            await ContextSwitcher.SwitchTo(SynchronizationContext);
            navegacao.MenuNovoBordadura = !navegacao.MenuNovoBordadura;
        }

        private Task TaskBotaoBandeira()
        {
            ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarBandera.Execute(new Object());
            return Task.CompletedTask;
        }

        /// <summary>
        /// The reported position is ignored. Only the fact that a point exists matters, for the
        /// confirmation in TaskMarcarPontoA.
        /// </summary>
        private void EventPontoACriado(Position2D posPonto)
        {
            pontoACriado = true;
        }

        private void EventPontoBCriado(Position2D posPonto)
        {
            pontoBCriado = true;
        }

        /// <summary>
        /// Same flow as TaskMarcarPontoB, driven by pontoACriado and ComandoMarcarPontoA.
        /// </summary>
        private async Task TaskMarcarPontoA()
        {
            if (!pontoACriado)
            {
                ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarPontoA.Execute(new Object());
            }
            else
            {
                AvisoSistemaPresenter avisoSistemaPresenter = fabricaAvisoSistemaPresenter.Create();
                ResultadoAvisoSistema resultadoAvisoSistemaPresenter = await NavigationController.PushAsync(avisoSistemaPresenter, new EntradaAvisoSistema(TipoAvisoSistema.Cancelar, "Nova marcação de ponto", $"Deseja fazer uma nova marcação de Ponto A", String.Empty, String.Empty, String.Empty)).WithSync();
                if (resultadoAvisoSistemaPresenter.OpcaoSelecionada == OpcoesAvisoSistema.Ok)
                {
                    ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarPontoA.Execute(new Object());
                }
            }
        }

        /// <summary>
        /// Shows the configuration content but leaves EnumTiposDeTelas unchanged, unlike
        /// TaskExibirConfiguracao.
        /// </summary>
        private Task TarefaExibirIndicadores()
        {
            ConteudoAtual = configuracao;
            return Task.CompletedTask;
        }

        private Task TaskComandoRetaAb()
        {
           ModeloAplicacaoControladorVeiculoGuia.ComandoTipoDeLinhaRetaAb.Execute(new Object());
            return Task.CompletedTask;
        }

        /// <summary>
        /// One press runs the status command of the pulverization controller first and then that of
        /// the vehicle controller, so both change together.
        /// </summary>
        private Task TaskComandoBotaoPower()
        {
            ModeloAplicacaoControladorPulverizacaoTransistor.ComandoAlteraStatus.Execute(null);
            ModeloAplicacaoControladorVeiculoGuia.ComandoAlteraStatus.Execute(null);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Same context switch as TaskBordadura, here toggling the realignment menu on the
        /// navigation view model.
        /// </summary>
        private async Task TaskRealinhar()
        {

            await ContextSwitcher.SwitchTo(SynchronizationContext);
            navegacao.MenuRealinhamento = !navegacao.MenuRealinhamento;

        }

        /// <summary>
        /// The screen enum is set before the content. Each property raises its own notification
        /// only if its value actually changes.
        /// </summary>
        private Task TaskExibirConfiguracao()
        {
            EnumTiposDeTelas = EnumTiposDeTelas.Configuracao;
            ConteudoAtual = configuracao;
            return Task.CompletedTask;
        }
        private Task TarefaExibirNavegacao()
        {
            EnumTiposDeTelas = EnumTiposDeTelas.Navegacao;
            ConteudoAtual = navegacao;
            return Task.CompletedTask;
        }
        private Task TarefaExibirOperacao()
        {
            EnumTiposDeTelas = EnumTiposDeTelas.Operacao;
            ConteudoAtual = operacao;
            return Task.CompletedTask;
        }

        /// <summary>
        /// If neither controller exists, they start straight away. Otherwise they are finalized
        /// first, and EventoDispositivoControladorFinalizado starts them again after the finish
        /// notice arrives. Initializing without finalizing would act on controllers that are still
        /// running.
        /// </summary>
        private void ReiniciarControlador()
        {

            // The direct path needs both controllers to be null. If only one of them exists, the
            // finalize-and-wait path is taken.
            if (ModeloAplicacaoControladorPulverizacaoTransistor.Controlador == null && ModeloAplicacaoControladorVeiculoGuia.Controlador == null)
            {
                ComandoInicializar.Execute(null);
            }
            else
            {
                // The flag is set before ComandoFinalizar runs, so a finish notice handled during
                // or right after finalization already sees the restart request.
                reiniciarDispositivoTrabalhando = true;
                ComandoFinalizar.Execute(null);
            }
            
        }

        /// <summary>
        /// Switches the content first and then loads the report data. The five queries are awaited
        /// one after another in the order shown, and an exception in one skips the ones after it.
        /// </summary>
        private async Task TarefaExibirRelatorio()
        {
            EnumTiposDeTelas = EnumTiposDeTelas.Relatorio;
            ConteudoAtual = relatorio;
            await relatorio.ObterTelemetriasContinuasResumidas().WithSync();
            await relatorio.ObterTelemetriasIntermitentes().WithSync();
            await relatorio.ObterTelemetriasIntermitentesResumidas().WithSync();
            await relatorio.ObterTelemetriasPontuais().WithSync();
            await relatorio.ObterTelemetriasPontuaisResumidas().WithSync();
        }

        /// <summary>
        /// Runs for every ControladorFinalizado on the bus, but acts only when ReiniciarControlador
        /// asked for a restart. The flag is cleared only after both controllers are gone, so an
        /// unrelated finish notice before that leaves the pending restart in place.
        /// </summary>
        private async Task EventoDispositivoControladorFinalizado(ControladorFinalizado notification, CancellationToken cancellationtoken)
        {
            if (!reiniciarDispositivoTrabalhando)
                return;

            // Polls every 200 ms until the pulverization and vehicle controller references are
            // cleared. Starting a new one while the old one still exists would leave two live at
            // once. Cancelling the token ends the wait with an exception, and then no restart
            // happens.
            while (ModeloAplicacaoControladorPulverizacao.Controlador != null || ModeloAplicacaoControladorVeiculoGuia.Controlador != null)
                await Task.Delay(200, cancellationtoken).WithSync();

            // Cleared before ComandoInicializar so that the next finish notice does not start yet
            // another controller. Both controllers are started again, as on the direct path.
            reiniciarDispositivoTrabalhando = false;
            ComandoInicializar.Execute(null);
        }

        /// <summary>
        /// Releases the finish-notice subscription when the selector is destroyed. It is kept
        /// while the screen is closed, because every later opening may restart the controllers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The subscription container is disposed before base cleanup. The disposing argument
            // is not checked here, so it is released on either path.
            disposables.Dispose();
            base.Dispose(disposing);
        }


    }
}
