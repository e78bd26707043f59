using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.EnumTelas;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPonteH;
using Solribex.Framework.Aplicacao;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Presentation.View.UseCase;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloPlantioMuda.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloPlantioMuda.DispositivoAplicativos;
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
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Mathematics.Model;
using Solribex.Threading;
using Solribex.Validation;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer
{
    public class SeletorPulverizacaoPonteHVeiculoNenhum : PulverizacaoPonteHVeiculoNenhum, ISeletorModeloApresentacaoSprayer
    {
        #region Fields

        /// <summary>
        ///     The configuracao.
        /// </summary>
        private readonly ConteudoCentralConfiguracaoPonteHViewModel configuracao;

        /// <summary>
        ///     The operacao.
        /// </summary>
        private readonly ConteudoCentralOperacaoPonteHViewModel operacao;

        /// <summary>
        ///     The message dialog.
        /// </summary>
        private readonly MessageDialog messageDialog;

        /// <summary>
        ///     The finish-notice subscription, kept until Dispose.
        /// </summary>
        private readonly ImmutableDisposableContainer container;

        /// <summary>
        ///     The fabrica aviso sistema presenter.
        /// </summary>
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;

        /// <summary>
        ///     The reiniciar dispositivo trabalhando.
        /// </summary>
        private bool reiniciarDispositivoTrabalhando;

        /// <summary>
        ///     The ponto a criado.
        /// </summary>
        private bool pontoACriado;

        /// <summary>
        ///     The ponto b criado.
        /// </summary>
        private bool pontoBCriado;

        /// <summary>
        ///     The conteudo atual.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IModeloApresentacaoConteudoPrincipal conteudoAtual;

        /// <summary>
        ///     The comando exibir trabalho.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand comandoExibirTrabalho;

        /// <summary>
        ///     The exibir dose.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand comandoExibirDose;

        /// <summary>
        ///     The sair.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand comandoSair;

        /// <summary>
        ///     The enum tipos de telas.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EnumTiposDeTelas enumTiposDeTelas;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="SeletorPulverizacaoPonteHVeiculoNenhum" /> class.
        /// </summary>
        /// <param name="bus">
        ///     The bus.
        /// </param>
        /// <param name="messageDialog">
        ///     The message dialog.
        /// </param>
        /// <param name="synchronizationContext">
        ///     The synchronization context.
        /// </param>
        /// <param name="navigationController">
        ///     The navigation controller.
        /// </param>
        /// <param name="conteudoCentralConfiguracaoViewModel">
        ///     The conteudo central configuracao view model.
        /// </param>
        /// <param name="conteudoCentralOperacaoViewModel">
        ///     The conteudo central operacao view model.
        /// </param>
        /// <param name="ponteH">
        ///     The ponte h.
        /// </param>
        /// <param name="veiculo">
        ///     The veiculo.
        /// </param>
        /// <param name="fabricaAvisoSistemaPresenter">
        ///     The fabrica aviso sistema presenter.
        /// </param>
        public SeletorPulverizacaoPonteHVeiculoNenhum(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, ConteudoCentralConfiguracaoPonteHViewModel conteudoCentralConfiguracaoViewModel, ConteudoCentralOperacaoPonteHViewModel conteudoCentralOperacaoViewModel, ModeloAplicacaoControladorPulverizacaoPonteH ponteH, ModeloAplicacaoControladorVeiculoNenhum veiculo, Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter)
            : base(bus, messageDialog, synchronizationContext, navigationController, ponteH, veiculo)
        {
            // Only bus is checked. The other dependencies are dereferenced or stored without a
            // check, so a null configuration or operation view model fails on the next lines with
            // a NullReferenceException.
            Requires.NotNull(bus, "bus");

            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter;
            this.messageDialog = messageDialog;
            this.configuracao = conteudoCentralConfiguracaoViewModel;
            this.operacao = conteudoCentralOperacaoViewModel;
            // Both child view models get a back-reference to this selector before they are added
            // to ConteudosPrincipais. Any code in them that reads ConfiguracaoSprayer therefore
            // sees it set.
            this.configuracao.ConfiguracaoSprayer = this;
            this.operacao.ConfiguracaoSprayer = this;
            // The collection is created once, holds exactly these two views, and has no setter.
            // ConteudoAtual is always switched to one of these instances.
            this.ConteudosPrincipais = new ObservableCollection<IModeloApresentacaoConteudoPrincipal> { this.configuracao, this.operacao };

            // Every command runs on the main thread. Handlers may set bound properties such as
            // ConteudoAtual and EnumTiposDeTelas, and push pages, without marshalling.
            this.ExibirConfiguracao = new SynchronizedCommand(this.TaskExibirConfiguracao, SynchronizationBehavior.Mainthread);
            this.ExibirIndicadores = new SynchronizedCommand(this.TarefaExibirIndicadores, SynchronizationBehavior.Mainthread);
            this.ExibirOperacao = new SynchronizedCommand(this.TarefaExibirOperacao, SynchronizationBehavior.Mainthread);
            this.ExibirNavegacao = new SynchronizedCommand(this.TarefaExibirNavegacao, SynchronizationBehavior.Mainthread);
            this.ConfigurarSecaoPulverizacao = new SynchronizedCommand(this.TaskSecoesPulverizacao, SynchronizationBehavior.Mainthread);
            this.BotaoPower = new SynchronizedCommand(this.TaskComandoBotaoPower, SynchronizationBehavior.Mainthread);
            this.BotaoRealinhar = new SynchronizedCommand(this.TaskRealinhar, SynchronizationBehavior.Mainthread);
            this.BotaoBandeira = new SynchronizedCommand(this.TaskBotaoBandeira, SynchronizationBehavior.Mainthread);
            this.BotaoRetaAB = new SynchronizedCommand(this.TaskComandoRetaAb, SynchronizationBehavior.Mainthread);
            this.BotaoCurvaAB = new SynchronizedCommand(this.TaskComandoCurvaAb, SynchronizationBehavior.Mainthread);
            this.BotaoPontoA = new SynchronizedCommand(this.TaskMarcarPontoA, SynchronizationBehavior.Mainthread);
            this.BotaoPontoB = new SynchronizedCommand(this.TaskMarcarPontoB, SynchronizationBehavior.Mainthread);
            this.BotaoApagarLinhaTiroReto = new SynchronizedCommand(this.TaskComandoApagarLinhaTiroReto, SynchronizationBehavior.Mainthread);
            this.BotaoCurvaLivre = new SynchronizedCommand(this.TaskComandoCurvaLivre, SynchronizationBehavior.Mainthread);
            this.BotaoPilotoAutomatico = new SynchronizedCommand(this.TaskPilotoAutomatico, SynchronizationBehavior.Mainthread);
            // BotaoBussola and BotaoAlinharTiroReto share one handler, so both buttons behave the
            // same.
            this.BotaoBussola = new SynchronizedCommand(this.TaskAbrirFecharBussolaTiroReto, SynchronizationBehavior.Mainthread);
            this.BotaoAlinharTiroReto = new SynchronizedCommand(this.TaskAbrirFecharBussolaTiroReto, SynchronizationBehavior.Mainthread);
            this.BotaoBordadura = new SynchronizedCommand(this.TaskBordadura, SynchronizationBehavior.Mainthread);
            this.BotaoGravarCurvaLivre = new SynchronizedCommand(this.TaskGravarCurvaLivre, SynchronizationBehavior.Mainthread);
            this.BotaoGerenciarABCurva = new SynchronizedCommand(this.TaskExibirBuscaGerenciarLinhaABCurva, SynchronizationBehavior.Mainthread);
            this.BotaoGerenciarABReta = new SynchronizedCommand(this.TaskExibirBuscaGerenciarLinhaABReta, SynchronizationBehavior.Mainthread);
            this.BotaoMargemBordadura = new SynchronizedCommand(this.TaskMargemBordadura, SynchronizationBehavior.Mainthread);
            this.BotaoRealinharBordadura = new SynchronizedCommand(this.TaskRealinharBordadura, SynchronizationBehavior.Mainthread);
            this.BotaoOcultarBandeira = new SynchronizedCommand(this.TaskBotaoOcultarExibirBandeira, SynchronizationBehavior.Mainthread);
            this.BotaoCriarBandeira = new SynchronizedCommand(this.TaskBotaoCriarBandeira, SynchronizationBehavior.Mainthread);

            this.Sair = new SynchronizedCommand(this.TaskVoltar, SynchronizationBehavior.Mainthread);

            // This is called directly, not through the command, so the selector starts on the
            // configuration screen with ConteudoAtual set before any binding reads it.
            TaskExibirConfiguracao();

            // This subscription is what lets ReiniciarControlador finish a restart. Without it, a
            // restart would finalize the controllers and never start the sprayer again. It is
            // kept while the screen is closed, for later openings, and released at Dispose.
            container = new ImmutableDisposableContainer();
            container.Add(bus.RegisterEventHandler<ControladorFinalizado>(this.EventoDispositivoControladorFinalizado));
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets the conteudo atual.
        /// </summary>
        public IModeloApresentacaoConteudoPrincipal ConteudoAtual
        {
            get
            {
                return this.conteudoAtual;
            }

            set
            {
                // The reference or Equals check avoids raising PropertyChanged, and re-rendering,
                // when the same content is selected again.
                if (Equals(this.conteudoAtual, value))
                    return;

                this.conteudoAtual = value;

                this.OnPropertyChanged(nameof(this.ConteudoAtual));
            }
        }

        /// <summary>
        ///     Gets the conteudos principais.
        /// </summary>
        public ObservableCollection<IModeloApresentacaoConteudoPrincipal> ConteudosPrincipais { get; }

        /// <summary>
        ///     Gets the comando exibir generica.
        /// </summary>
        public ICommand ConfigurarSecaoPulverizacao { get; }

        /// <summary>
        ///     Gets the voltar.
        /// </summary>
        public ICommand Voltar { get; }

        /// <summary>
        ///     Gets the comando trabalho.
        /// </summary>
        public ICommand ExibirIndicadores { get; }

        /// <summary>
        ///     Gets the botao margem bordadura.
        /// </summary>
        public ICommand BotaoMargemBordadura { get; }

        /// <summary>
        ///     Gets the botao realinhar bordadura.
        /// </summary>
        public ICommand BotaoRealinharBordadura { get; }

        /// <summary>
        ///     Gets the botao gerenciar ab reta.
        /// </summary>
        public ICommand BotaoGerenciarABReta { get; }

        /// <summary>
        ///     Gets the botao gravar curva livre.
        /// </summary>
        public ICommand BotaoGravarCurvaLivre { get; }

        /// <summary>
        ///     Gets the comando boton tesoura.
        /// </summary>
        public ICommand BotaoTesoura { get; }

        /// <summary>
        ///     Gets the comando boton mostrar ocultar margem bordadura.
        /// </summary>
        public ICommand BotaoMostrarOcultarMargemBordadura { get; }

        /// <summary>
        ///     Gets the comando boton reajustar.
        /// </summary>
        public ICommand BotaoReajustar { get; }

        /// <summary>
        ///     Gets the botao gerenciar ab curva.
        /// </summary>
        public ICommand BotaoGerenciarABCurva { get; }

        /// <summary>
        ///     Gets the botao bussola.
        /// </summary>
        public ICommand BotaoBussola { get; }

        /// <summary>
        ///     Gets the botao bordadura.
        /// </summary>
        public ICommand BotaoBordadura { get; }

        /// <summary>
        ///     Gets the comando botao criar bordadura.
        /// </summary>
        public ICommand BotaoCriarBordadura { get; }

        /// <summary>
        ///     Gets the comando botao ocultar bordadura.
        /// </summary>
        public ICommand BotaoOcultarBordadura { get; }

        /// <summary>
        ///     Gets the botao alinhar tiro reto.
        /// </summary>
        public ICommand BotaoAlinharTiroReto { get; }

        /// <summary>
        ///     Gets the comando exibir trabalho.
        /// </summary>
        public ICommand ExibirTrabalho
        {
            get
            {
                return this.comandoExibirTrabalho;
            }

            set
            {
                if (Equals(this.comandoExibirTrabalho, value))
                {
                    return;
                }

                this.comandoExibirTrabalho = value;

                this.OnPropertyChanged(nameof(this.ExibirTrabalho));
            }
        }

        /// <summary>
        ///     Gets the comando exibir dose.
        /// </summary>
        public ICommand ExibirDose
        {
            get
            {
                return this.comandoExibirDose;
            }

            set
            {
                if (Equals(this.comandoExibirDose, value))
                {
                    return;
                }

                this.comandoExibirDose = value;

                this.OnPropertyChanged(nameof(this.ExibirDose));
            }
        }

        /// <summary>
        ///     Gets the exibir operacao.
        /// </summary>
        public ICommand ExibirOperacao { get; }

        /// <summary>
        ///     Gets the botao piloto automatico.
        /// </summary>
        public ICommand BotaoPilotoAutomatico { get; }

        /// <summary>
        ///     Gets the exibir relatorio fim trabalho.
        /// </summary>
        public ICommand ExibirRelatorio { get; }

        /// <summary>
        ///     Gets the botao curva livre.
        /// </summary>
        public ICommand BotaoCurvaLivre { get; }

        /// <summary>
        ///     Gets the exibir configuracao.
        /// </summary>
        public ICommand ExibirConfiguracao { get; }

        /// <summary>
        ///     Gets the exibir navegacao.
        /// </summary>
        public ICommand ExibirNavegacao { get; }

        /// <summary>
        ///     Gets the botao realinhar.
        /// </summary>
        public ICommand BotaoRealinhar { get; }

        /// <summary>
        ///     Gets the botao ponto a.
        /// </summary>
        public ICommand BotaoPontoA { get; }

        /// <summary>
        ///     Gets the botao ponto b.
        /// </summary>
        public ICommand BotaoPontoB { get; }

        /// <summary>
        ///     Gets the botao reta ab.
        /// </summary>
        public ICommand BotaoRetaAB { get; }

        /// <summary>
        ///     Gets the botao curva ab.
        /// </summary>
        public ICommand BotaoCurvaAB { get; }

        /// <summary>
        ///     Gets the botao apagar linha tiro reto.
        /// </summary>
        public ICommand BotaoApagarLinhaTiroReto { get; }

        /// <summary>
        ///     Gets the botao power.
        /// </summary>
        public ICommand BotaoPower { get; }

        /// <summary>
        ///     Gets the comando botão voltar.
        /// </summary>
        public ICommand BotaoVoltarMenu { get; }

        /// <summary>
        ///     Gets the botao criar bandeira.
        /// </summary>
        public ICommand BotaoCriarBandeira { get; }

        /// <summary>
        ///     Gets the botao ocultar bandeira.
        /// </summary>
        public ICommand BotaoOcultarBandeira { get; }

        /// <summary>
        ///     Gets the botao bandeira.
        /// </summary>
        public ICommand BotaoBandeira { get; }

        /// <summary>
        ///     Gets or sets the sair.
        /// </summary>
        public ICommand Sair
        {
            get
            {
                return this.comandoSair;
            }

            set
            {
                if (Equals(this.comandoSair, value))
                {
                    return;
                }

                this.comandoSair = value;

                this.OnPropertyChanged(nameof(this.Sair));
            }
        }

        /// <summary>
        ///     Gets the comando botao marcar.
        /// </summary>
        public ICommand BotaoMarcar { get; }

        /// <summary>
        ///     Gets or sets the enum tipos de telas.
        /// </summary>
        public EnumTiposDeTelas EnumTiposDeTelas
        {
            get
            {
                return this.enumTiposDeTelas;
            }

            set
            {
                // Selecting the screen already shown raises no notification.
                if (this.enumTiposDeTelas == value)
                {
                    return;
                }

                this.enumTiposDeTelas = value;

                this.OnPropertyChanged(nameof(this.EnumTiposDeTelas));
            }
        }

        #endregion

        #region Explicit Interface Properties

        /// <summary>
        /// Gets the monitor dispositivos.
        /// </summary>
        MonitorDispositivos ISeletorModeloApresentacaoSprayer.MonitorDispositivos => this.MonitorDispositivos;

        #endregion

        #region Methods

        /// <summary>
        ///     The task secoes pulverizacao.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskSecoesPulverizacao()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task voltar.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private async Task TaskVoltar()
        {
            // Leaving needs explicit confirmation. Any answer other than Affirmative keeps the
            // screen open and the controllers running.
            var messageDialogResult =
                await this.MessageDialog.ShowQuestionAsync("Deseja sair da aplicação?").WithSync();

            if (messageDialogResult == MessageDialogResult.Affirmative)
            {
                // Controllers are finalized before the page is popped. The 500 ms delay gives the
                // finalization a head start before this view goes away, though it does not wait
                // for completion. Removing the delay lets the pop race the shutdown.
                this.ComandoFinalizar.Execute(null);

                await Task.Delay(500).WithSync();

                await this.NavigationController.PopAsync(this).WithSync();
            }
        }

        /// <summary>
        ///     The task piloto automatico.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskPilotoAutomatico()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task gravar curva livre.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskGravarCurvaLivre()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task margem bordadura.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskMargemBordadura()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task realinhar bordadura.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private async Task TaskRealinharBordadura()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        ///     The task exibir busca gerenciar linha ab curva.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskExibirBuscaGerenciarLinhaABCurva()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task botao criar bandeira.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskBotaoCriarBandeira()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The inicializar setup arquivo.
        /// </summary>
        /// <param name="sessaoDoDispositivo">
        /// The sessao do dispositivo.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<bool> InicializarSetupArquivo(SessaoDoDispositivo sessaoDoDispositivo)
        {
            // A null session returns false without sending anything to the bus or showing a
            // dialog.
            if (sessaoDoDispositivo == null)
                return false;

            // Simulador Sensor de Posicao
            var avisoSimulador = await this.Bus.Send(
                new AlterarSensorPosicaoArquivo(
                    sessaoDoDispositivo.Identidade.IdentidadeDispositivo,
                    50,
                    string.Empty)).WithSync();

            // Any warning other than Nenhum is shown to the operator with its enum name as detail,
            // and reported as false so callers can tell setup failed.
            if (avisoSimulador != AvisosComponenteSimulado.Nenhum)
            {
                await this.messageDialog.ShowAsync("Erro ao iniciar Simulador de Sensor de Posicao", avisoSimulador.ToString()).WithSync();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The inicializar setup porta serial geo.
        /// </summary>
        /// <param name="sessaoDoDispositivo">
        /// The sessao do dispositivo.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<bool> InicializarSetupPortaSerialGeo(SessaoDoDispositivo sessaoDoDispositivo)
        {
            // The guard and the repository lookup use the session held by the base class. The
            // sensor command below uses the parameter's device identity.
            if (this.SessaoDoDispositivo == null)
                return false;

            // This reads or creates the application-device record so the serial settings can come
            // from its stored parameters.
            var consultaDispAplicativo = await RepositorioDispositivoAplicativoPlantioDeMudas.ObterOuInicializar(
                this.Bus,
                this.SessaoDoDispositivo.Identidade.IdentidadeDispositivo,
                this.SessaoDoDispositivo.Identidade.IdentidadeDispositivo);

            AvisosComponenteSimulado avisoSimulador;

            // When the record is read, each stored setting that is null falls back to the same
            // default used in the else branch: port "dev/ttyHSL1", 115200 baud, antenna
            // EletronicV2. Both branches therefore send a complete command.
            if (consultaDispAplicativo.TryGetValue(out DispositivoAplicativo<ParametrosAplicativoPlantioMuda> dispositivoAplicativo, out AvisosDispositivoAplicativo aviso))
            {
                avisoSimulador = await this.Bus.Send(
                    new AlterarSensorPosicaoPrecisoSerial(
                        sessaoDoDispositivo.Identidade.IdentidadeDispositivo,
                        true,
                        dispositivoAplicativo.Parametros.Porta ?? "dev/ttyHSL1",
                        dispositivoAplicativo.Parametros.Baudrate ?? 115200,
                        true,
                        dispositivoAplicativo.Parametros.TipoAntena ?? TipoSensorPosicao.EletronicV2)).WithSync();
            }
            else
            {
                // If the record could not be obtained, the warning is ignored and the sensor is
                // configured entirely from the defaults.
                avisoSimulador = await this.Bus.Send(
                    new AlterarSensorPosicaoPrecisoSerial(
                        sessaoDoDispositivo.Identidade.IdentidadeDispositivo,
                        true,
                        "dev/ttyHSL1",
                        115200,
                        true,
                        TipoSensorPosicao.EletronicV2)).WithSync();
            }

            // As with file setup, any non-Nenhum warning is shown and turned into false.
            if (avisoSimulador != AvisosComponenteSimulado.Nenhum)
            {
                await this.MessageDialog.ShowAsync("Erro ao iniciar Simulador de Sensor de Posicao Serial", avisoSimulador.ToString()).WithSync();
                return false;
            }

            return true;
        }

        /// <summary>
        ///     The task exibir busca gerenciar linha ab reta.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskExibirBuscaGerenciarLinhaABReta()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task botao ocultar bandeira.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskBotaoOcultarExibirBandeira()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The on run starting.
        /// </summary>
        /// <param name="input">
        ///     The input.
        /// </param>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        protected override async Task OnRunStarting(SessaoDoDispositivo input)
        {
            // Order matters. The base run setup comes first, then the position simulator is
            // pointed at its file, and only then are controllers started or restarted. This way a
            // controller starts with the sensor source already switched. A failed simulator setup
            // returns false and shows a dialog, but the result is not checked, so the restart
            // still happens.
            await base.OnRunStarting(input);
            await configuracao.SprayerViewModel.InicializarControlador(input).WithSync();

            await this.InicializarSetupArquivo(input).WithSync();

            // This does not wait for the restart. When controllers already exist, initialization
            // happens later, in EventoDispositivoControladorFinalizado.
            this.ReiniciarControlador();
        }

        /// <summary>
        ///     The task abrir fechar bussola tiro reto.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskAbrirFecharBussolaTiroReto()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task comando apagar linha tiro reto.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskComandoApagarLinhaTiroReto()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task comando curva livre.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskComandoCurvaLivre()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task comando curva ab.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskComandoCurvaAb()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task marcar ponto b.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private async Task TaskMarcarPontoB()
        {
            // The first press only records that point B has been marked. Every later press asks
            // the operator, with a yes/no notice, before marking again. The flag is never reset
            // here, so once set, every press shows the question.
            if (!this.pontoBCriado)
            {
                this.pontoBCriado = true;
            }
            else
            {
                // A new notice presenter is created for each question, so repeated prompts do not
                // share presenter state.
                var avisoSistemaPresenter = this.fabricaAvisoSistemaPresenter.Create();

                await this.NavigationController.PushAsync(
                    avisoSistemaPresenter,
                    new EntradaAvisoSistema(
                        TipoAvisoSistema.SimNao,
                        "Nova marcação de ponto",
                        "Deseja fazer uma nova marcação de Ponto B",
                        string.Empty,
                        string.Empty,
                        string.Empty)).WithSync();
            }
        }

        /// <summary>
        ///     The task bordadura.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskBordadura()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task botao bandeira.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskBotaoBandeira()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task marcar ponto a.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private async Task TaskMarcarPontoA()
        {
            // This matches the point B handling. The first press sets the flag, and later presses
            // push the yes/no re-marking question. Points A and B are tracked independently.
            if (!this.pontoACriado)
            {
                this.pontoACriado = true;
            }
            else
            {
                var avisoSistemaPresenter = this.fabricaAvisoSistemaPresenter.Create();

                await this.NavigationController.PushAsync(
                    avisoSistemaPresenter,
                    new EntradaAvisoSistema(
                        TipoAvisoSistema.SimNao,
                        "Nova marcação de ponto",
                        "Deseja fazer uma nova marcação de Ponto A",
                        string.Empty,
                        string.Empty,
                        string.Empty)).WithSync();
            }
        }

        /// <summary>
        ///     The task exibir indicadores.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TarefaExibirIndicadores()
        {
            // The indicators button shows the configuration content but leaves EnumTiposDeTelas
            // unchanged. The configuration and operation buttons set both the content and the
            // screen type.
            this.ConteudoAtual = this.configuracao;

            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task comando reta ab.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskComandoRetaAb()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task comando power.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskComandoBotaoPower()
        {
            // The power button toggles the sprayer and then the vehicle controller. Both receive
            // the same toggle, so if one is already out of step with the other, they stay out of
            // step.
            this.ModeloAplicacaoControladorPulverizacaoPonteH.ComandoAlteraStatus.Execute(null);

            this.ModeloAplicacaoControladorVeiculoNenhum.ComandoAlteraStatus.Execute(null);

            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task realinhar.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private async Task TaskRealinhar()
        {
            // This only resumes on the UI synchronization context and performs no other action.
            await ContextSwitcher.SwitchTo(this.SynchronizationContext);
        }

        /// <summary>
        ///     The task exibir configuracao.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TaskExibirConfiguracao()
        {
            // The screen type is set before the content, so listeners reacting to ConteudoAtual
            // already see the matching screen type.
            this.EnumTiposDeTelas = EnumTiposDeTelas.Configuracao;

            this.ConteudoAtual = this.configuracao;

            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task exibir navegacao.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TarefaExibirNavegacao()
        {
            // Navigation changes only the screen type. ConteudoAtual keeps whatever content was
            // shown before.
            this.EnumTiposDeTelas = EnumTiposDeTelas.Navegacao;

            return Task.CompletedTask;
        }

        /// <summary>
        ///     The task exibir operacao.
        /// </summary>
        /// <returns>
        ///     The <see cref="Task" />.
        /// </returns>
        private Task TarefaExibirOperacao()
        {
            this.EnumTiposDeTelas = EnumTiposDeTelas.Operacao;

            this.ConteudoAtual = this.operacao;

            return Task.CompletedTask;
        }

        /// <summary>
        ///     The reiniciar controlador.
        /// </summary>
        private void ReiniciarControlador()
        {
            // A restart goes one of two ways. If neither the sprayer nor the vehicle controller
            // exists yet, initialization runs directly. Otherwise the flag is raised before
            // finalizing, so the ControladorFinalizado handler knows to start the sprayer again
            // once shutdown completes. Setting the flag after ComandoFinalizar could let a fast
            // finalization event arrive while the flag is still false, and no restart would
            // happen.
            if (this.ModeloAplicacaoControladorPulverizacaoPonteH.Controlador == null && this.ModeloAplicacaoControladorVeiculoNenhum.Controlador == null)
            {
                this.ComandoInicializar.Execute(null);
            }
            else
            {
                this.reiniciarDispositivoTrabalhando = true;
                this.ComandoFinalizar.Execute(null);
            }
        }

        /// <summary>
        ///     The evento dispositivo controlador finalizado.
        /// </summary>
        /// <param name="notification">
        ///     The notification.
        /// </param>
        /// <param name="cancellationtoken">
        ///     The cancellationtoken.
        /// </param>
        private async Task EventoDispositivoControladorFinalizado(ControladorFinalizado notification, CancellationToken cancellationtoken)
        {
            // ControladorFinalizado is also raised by ordinary shutdowns, such as leaving through
            // Sair. Those must not restart anything, so only a finalization requested by
            // ReiniciarControlador gets past this check.
            if (!this.reiniciarDispositivoTrabalhando)
            {
                return;
            }

            // The event can arrive before the sprayer controller reference is cleared, so this
            // polls every 200 ms until it is null. Initializing while the old controller is still
            // attached would mean two controllers. The loop has no upper bound. Only cancellation
            // of the handler's token, which makes Task.Delay throw, ends it early.
            while (this.ModeloAplicacaoControladorPulverizacaoPonteH.Controlador != null)
            {
                await Task.Delay(200, cancellationtoken).WithSync();
            }

            // The flag is cleared before initializing, so a later ControladorFinalizado from some
            // other shutdown is not taken as a restart request.
            this.reiniciarDispositivoTrabalhando = false;

            // Only the sprayer controller is reinitialized here. ReiniciarControlador's direct
            // path goes through ComandoInicializar instead.
            this.ModeloAplicacaoControladorPulverizacaoPonteH.ComandoInicializar.Execute(null);
        }

        /// <summary>
        ///     Releases the finish-notice subscription when the selector is destroyed.
        /// </summary>
        /// <param name="disposing">
        ///     The disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            this.container.Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }
}
