/*
 * Runs the screen that drives a spray bridge (ponte H) and a guide vehicle together. It switches
 * the central area between three child view models (configuration, navigation and operation), each
 * of which gets a back reference to this selector. Most buttons forward to a command on the
 * vehicle or spray bridge controller model, or flip a menu flag on the navigation view model. When
 * a run starts, it prepares the sprayer controller and the position sensor simulator, then
 * restarts the controllers. The restart is immediate when none exists; otherwise it finishes them
 * and completes the start in the ControladorFinalizado handler, which shares the
 * reiniciarDispositivoTrabalhando flag with ReiniciarControlador.
 */
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.EnumTelas;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.PopUp;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPonteH;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloPlantioMuda.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloPlantioMuda.DispositivoAplicativos;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.Controladores.Eventos;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloPulverizacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado.ModuloBasico;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Presentation.View.UseCase;
using Solribex.Threading;
using Solribex.Validation;
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer
{
    /// <summary>
    /// Selector view model for the combined spray bridge and guide vehicle application; the
    /// controller models themselves are held by the base class.
    /// </summary>
    public class SeletorPulverizacaoPonteHVeiculoGuia : PulverizacaoPonteHVeiculoGuia, ISeletorModeloApresentacaoSprayer
    {
        /// <summary>
        /// Backing field for ConteudoAtual; it always holds one of the three child view models,
        /// since only they are ever assigned to it in this class.
        /// </summary>
        private IModeloApresentacaoConteudoPrincipal conteudoAtual;
        private readonly ConteudoCentralConfiguracaoPonteHViewModel configuracao;
        private readonly ConteudoCentralNavegacaoPonteHGuiaViewModel navegacao;
        private readonly ConteudoCentralOperacaoPonteHViewModel operacao;
        private readonly MessageDialog messageDialog;
        /// <summary>
        /// Owns the bus event subscription made in the constructor and releases it in Dispose.
        /// </summary>
        private readonly ImmutableDisposableContainer disposableContainer;
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;
        private readonly Factory<PresenterBase<PaginaListaDeLinhasCurvaPopUpViewModel, Void, Void>> fabricaPaginaListaDeLinhasCurva;
        private readonly Factory<PresenterBase<PaginaListaDeLinhasRetaPopUpViewModel, Void, Void>> fabricaPaginaListaDeLinhasReta;

        /// <summary>
        /// The bus, dialogs, navigation and both controller models go to the base class. The three
        /// child view models and the presenter factories are kept here.
        /// </summary>
        public SeletorPulverizacaoPonteHVeiculoGuia(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, ConteudoCentralConfiguracaoPonteHViewModel conteudoCentralConfiguracaoViewModel, ConteudoCentralNavegacaoPonteHGuiaViewModel conteudoCentralNavegacaoViewModel, ConteudoCentralOperacaoPonteHViewModel conteudoCentralOperacaoViewModel, ModeloAplicacaoControladorPulverizacaoPonteH ponteH, ModeloAplicacaoControladorVeiculoGuia veiculo, Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter, Factory<PresenterBase<PaginaListaDeLinhasCurvaPopUpViewModel, Void, Void>> fabricaPaginaListaDeLinhasCurva, Factory<PresenterBase<PaginaListaDeLinhasRetaPopUpViewModel, Void, Void>> fabricaPaginaListaDeLinhasReta) : base(bus, messageDialog, synchronizationContext, navigationController, ponteH, veiculo)
        {
            Requires.NotNull(bus, nameof(bus));
            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter;
            this.fabricaPaginaListaDeLinhasCurva = fabricaPaginaListaDeLinhasCurva;
            this.fabricaPaginaListaDeLinhasReta = fabricaPaginaListaDeLinhasReta;
            this.messageDialog = messageDialog;
            configuracao = conteudoCentralConfiguracaoViewModel;
            navegacao = conteudoCentralNavegacaoViewModel;
            operacao = conteudoCentralOperacaoViewModel;


            // The back references are set before the first TaskExibirConfiguracao call, so the
            // content shown first already has its selector.
            configuracao.ConfiguracaoSprayer = this;
            operacao.ConfiguracaoSprayer = this;
            navegacao.ConfiguracaoSprayer = this;

            // The collection is built once, in the fixed order configuracao, navegacao, operacao,
            // and the property has no setter.
            ConteudosPrincipais = new ObservableCollection<IModeloApresentacaoConteudoPrincipal>()
            {
                configuracao,
                navegacao,
                operacao
            };

            // Each SynchronizedCommand wraps one of the private Task methods below. The lambda
            // form for BotaoAlinharTiroReto is the only exception.
            ExibirConfiguracao = new SynchronizedCommand(TaskExibirConfiguracao);
            ExibirIndicadores = new SynchronizedCommand(TarefaExibirIndicadores);
            ExibirOperacao = new SynchronizedCommand(TarefaExibirOperacao);
            ExibirNavegacao = new SynchronizedCommand(TarefaExibirNavegacao);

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
            // Forwards straight to the vehicle model's ComandoAlinharTiroReto with a null
            // parameter. No local state is kept.
            BotaoAlinharTiroReto = new SynchronizedCommand(() => ModeloAplicacaoControladorVeiculoGuia.ComandoAlinharTiroReto.Execute(null));
            BotaoBordadura = new SynchronizedCommand(TaskBordadura);
            BotaoGravarCurvaLivre = new SynchronizedCommand(TaskGravarCurvaLivre);
            BotaoGerenciarABCurva = new SynchronizedCommand(TaskExibirBuscaGerenciarLinhaABCurva);
            BotaoGerenciarABReta = new SynchronizedCommand(TaskExibirBuscaGerenciarLinhaABReta);
            BotaoMargemBordadura = new SynchronizedCommand(TaskMargemBordadura);
            BotaoRealinharBordadura = new SynchronizedCommand(TaskRealinharBordadura);
            BotaoOcultarBandeira = new SynchronizedCommand(TaskBotaoOcultarExibirBandeira);
            BotaoCriarBandeira = new SynchronizedCommand(TaskBotaoCriarBandeira);
            Sair = new SynchronizedCommand(TaskVoltar);
            // Opens on the configuration screen, so EnumTiposDeTelas and ConteudoAtual hold a
            // value before any binding reads them.
            this.TaskExibirConfiguracao();

            // Subscribes to ControladorFinalizado so that a restart requested by
            // ReiniciarControlador can be finished. The subscription lasts until Dispose.
            disposableContainer = new ImmutableDisposableContainer();
            // The handler's CancellationToken comes from the bus and is used only to cancel the
            // polling wait inside it.
            disposableContainer.Add(bus.RegisterEventHandler<ControladorFinalizado>(EventoDispositivoControladorFinalizado));
        }

        /// <summary>
        /// The setter raises PropertyChanged only when the new content differs by Equals.
        /// Re-selecting the current screen therefore sends no notice.
        /// </summary>
        public IModeloApresentacaoConteudoPrincipal ConteudoAtual
        {
            get => conteudoAtual; set
            {
                if (Equals(conteudoAtual, value)) return;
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

        public ICommand BotaoTesoura { get; } = null;

        public ICommand BotaoMostrarOcultarMargemBordadura { get; } = null;

        public ICommand BotaoReajustar { get; } = null;
        public ICommand BotaoGerenciarABCurva { get; }

        public ICommand BotaoBussola { get; }

        public ICommand BotaoBordadura { get; }

        public ICommand BotaoCriarBordadura { get; } = null;

        public ICommand BotaoOcultarBordadura { get; } = null;
        public ICommand BotaoAlinharTiroReto { get; }
        private ICommand exibirTrabalho;
        public ICommand ExibirTrabalho
        {
            get => exibirTrabalho;
            set
            {
                if (Equals(exibirTrabalho, value)) return;
                exibirTrabalho = value;
                OnPropertyChanged(nameof(ExibirTrabalho));
            }
        }
        private ICommand exibirDose;
        public ICommand ExibirDose
        {
            get => exibirDose;
            set
            {
                if (Equals(exibirDose, value)) return;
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
        /// <summary>
        /// The constructor assigns Sair through this setter. That assignment raises a
        /// PropertyChanged for Sair during construction.
        /// </summary>
        private ICommand sair;
        public ICommand Sair
        {
            get => sair;
            set
            {
                if (Equals(sair, value)) return;
                sair = value;
                OnPropertyChanged(nameof(Sair));
            }
        }
        public ICommand BotaoMarcar { get; }
        private EnumTiposDeTelas enumTiposDeTelas;
        /// <summary>
        /// Set only by the three Exibir tasks for configuration, navigation and operation. The ==
        /// check stops a repeated value from raising a notice.
        /// </summary>
        public EnumTiposDeTelas EnumTiposDeTelas
        {
            get => enumTiposDeTelas;
            set
            {
                if (enumTiposDeTelas == value) return;
                enumTiposDeTelas = value;
                OnPropertyChanged(nameof(EnumTiposDeTelas));
            }
        }

        private Task TaskSecoesPulverizacao()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Asks for confirmation. Only an Affirmative answer finishes the controllers, pauses a
        /// fixed 500 ms and then pops this page back to the SessaoDoDispositivo level. Any other
        /// answer leaves everything running.
        /// </summary>
        private async Task TaskVoltar()
        {
            var result = await MessageDialog.ShowQuestionAsync("Deseja sair da aplicação?").WithSync();
            if (result == MessageDialogResult.Affirmative)
            {
                ComandoFinalizar.Execute(null);
                await Task.Delay(500).WithSync();
                await NavigationController.PopAsync<SessaoDoDispositivo>(this).WithSync();
            }
        }

        private Task TaskPilotoAutomatico()
        {
            return Task.CompletedTask;
        }
        private Task TaskGravarCurvaLivre()
        {
            // Like the other forwarding tasks, it passes a fresh object as the command parameter
            // and completes at once. It does not wait for the controller.
            ModeloAplicacaoControladorVeiculoGuia.ComandoGravarCurvaLivre.Execute(new object());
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
        private async Task TaskExibirBuscaGerenciarLinhaABCurva()
        {
            // Each press creates a new curve-line list presenter from the factory and pushes it
            // onto the navigation stack.
            await NavigationController.PushAsync(fabricaPaginaListaDeLinhasCurva.Create()).WithSync();
        }
        /// <summary>
        /// Sends the same ComandoMarcarBandera as TaskBotaoBandeira, so BotaoCriarBandeira and
        /// BotaoBandeira behave alike.
        /// </summary>
        private Task TaskBotaoCriarBandeira()
        {
            ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarBandera.Execute(new object());
            return Task.CompletedTask;
        }
        /// <summary>
        /// Returns false without any dialog for a null session. Otherwise it asks the simulator to
        /// switch the device's position sensor to file mode, sending the device identity, 50 and an
        /// empty string.
        /// </summary>
        public async Task<bool> InicializarSetupArquivo(SessaoDoDispositivo sessaoDoDispositivo)
        {
            if (sessaoDoDispositivo == null)
                return false;

            //Chama o comando para enviar ao apontamento que deve criar um novo documento
            AvisosComponenteSimulado avisoSimulador = await Bus.Send(new AlterarSensorPosicaoArquivo(sessaoDoDispositivo.Identidade.IdentidadeDispositivo, 50, string.Empty)).WithSync();
            // Success means exactly DispositivoSimuladoAlterado. Any other notice is shown by its
            // enum name in an error dialog, and the method returns false, which OnRunStarting
            // reads as "do not restart".
            if (avisoSimulador != AvisosComponenteSimulado.DispositivoSimuladoAlterado)
            {
                await messageDialog.ShowAsync("Erro ao iniciar Simulador de Sensor de Posicao", avisoSimulador.ToString(), EventLevel.Error, MessageDialogResult.Affirmative).WithSync();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reconfigures the position sensor for a precise serial source. Settings come from the
        /// device's planting application parameters when they can be read, and from fixed defaults
        /// otherwise. A null session returns false with no dialog.
        /// </summary>
        public async Task<bool> InicializarSetupPortaSerialGeo(SessaoDoDispositivo sessaoDoDispositivo)
        {
            if (sessaoDoDispositivo == null)
                return false;

            // The device identity is passed as both identity arguments. A failed lookup falls
            // through to the all-default branch instead of stopping.
            Result<DispositivoAplicativo<ParametrosAplicativoPlantioMuda>, AvisosDispositivoAplicativo> consultaDispAplicativo = await RepositorioDispositivoAplicativoPlantioDeMudas.ObterOuInicializar(Bus, sessaoDoDispositivo.Identidade.IdentidadeDispositivo, sessaoDoDispositivo.Identidade.IdentidadeDispositivo);
            AvisosComponenteSimulado avisosComponenteSimulado;
            // Each parameter falls back on its own. For example, a stored Porta of null with a
            // Baudrate of 57600 sends "dev/ttyHSL1" at 57600 with the stored or default antenna
            // type.
            if (consultaDispAplicativo.TryGetValue(out DispositivoAplicativo<ParametrosAplicativoPlantioMuda> dispositivoAplicativo, out _))
            {
                avisosComponenteSimulado = await Bus.Send(new AlterarSensorPosicaoPrecisoSerial(
                    sessaoDoDispositivo.Identidade.IdentidadeDispositivo,
                    true,
                    dispositivoAplicativo.Parametros.Porta ?? "dev/ttyHSL1",
                    dispositivoAplicativo.Parametros.Baudrate ?? 115200,
                    true,
                    dispositivoAplicativo.Parametros.TipoAntena ?? TipoSensorPosicao.GeoPrecisa)).WithSync();
            }
            else
            {
                // Used when the parameters could not be obtained. It sends the same defaults as
                // the per-field fallbacks above.
                avisosComponenteSimulado = await Bus.Send(new AlterarSensorPosicaoPrecisoSerial(
                    sessaoDoDispositivo.Identidade.IdentidadeDispositivo,
                    true,
                    "dev/ttyHSL1",
                    115200,
                    true,
                    TipoSensorPosicao.GeoPrecisa)).WithSync();
            }

            // Same success rule as the file setup: only DispositivoSimuladoAlterado returns true,
            // and every other notice is shown and returns false.
            if (avisosComponenteSimulado != AvisosComponenteSimulado.DispositivoSimuladoAlterado)
            {
                await MessageDialog.ShowAsync("Erro ao iniciar Simulador de Sensor de Posicao Serial",
                    avisosComponenteSimulado.ToString(), EventLevel.Error,
                    MessageDialogResult.Affirmative).WithSync();
                return false;
            }
            return true;
        }
        private async Task TaskExibirBuscaGerenciarLinhaABReta()
        {
            await NavigationController.PushAsync(fabricaPaginaListaDeLinhasReta.Create()).WithSync();
        }
        private Task TaskBotaoOcultarExibirBandeira()
        {
            navegacao.ComandoOcultarExibirBandeira.Execute(new object());
            return Task.CompletedTask;
        }
        /// <summary>
        /// Order matters: the base start runs first, then the sprayer controller is prepared for
        /// this session, then the file simulator is set up. The controllers are restarted only if
        /// that setup succeeded. A failed setup leaves them as they were, after its error dialog.
        /// </summary>
        protected override async Task OnRunStarting(SessaoDoDispositivo input)
        {
            await base.OnRunStarting(input);
            await configuracao.SprayerViewModel.InicializarControlador(input).WithSync();

            if (await InicializarSetupArquivo(input).WithSync())
                ReiniciarControlador();
        }
        /// <summary>
        /// The local MenuBussola flag decides which command is sent, so it must stay in step with
        /// the controller. Opening passes null and closing passes false.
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
            ModeloAplicacaoControladorVeiculoGuia.ComandoApagarTiroReto.Execute(new object());
            return Task.CompletedTask;
        }

        private Task TaskComandoCurvaLivre()
        {
            ModeloAplicacaoControladorVeiculoGuia.ComandoTipoDeLinhaCurvaLivre.Execute(new object());
            return Task.CompletedTask;
        }
        private Task TaskComandoCurvaAb()
        {
            ModeloAplicacaoControladorVeiculoGuia.ComandoTipoDeLinhaCurvaAb.Execute(new object());
            return Task.CompletedTask;
        }
        /// <summary>
        /// The first press of each point button marks the point directly and sets its flag. Every
        /// later press goes through the confirmation notice. Nothing in this class sets the flags
        /// back to false.
        /// </summary>
        private bool pontoACriado = false;
        private bool pontoBCriado = false;
        private async Task TaskMarcarPontoB()
        {
            if (!pontoBCriado)
            {
                ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarPontoB.Execute(new object());
                pontoBCriado = true;
            }
            else
            {
                // A new notice presenter is created for each question. The awaited push returns
                // the notice's result, including the option the user picked.
                var avisoSistemaPresenter = fabricaAvisoSistemaPresenter.Create();
                var resultadoAvisoSistemaPresenter = await NavigationController.PushAsync(avisoSistemaPresenter, new EntradaAvisoSistema(TipoAvisoSistema.OpcaoSimNao,
                    "Nova marcação de ponto", "Deseja fazer uma nova marcação de Ponto B", "", "", "")).WithSync();

                // Marks again only when OpcaoSelecionada equals OpcoesAvisoSistema.NaoAceito; any
                // other option keeps the current Point B.
                if (resultadoAvisoSistemaPresenter.OpcaoSelecionada == OpcoesAvisoSistema.NaoAceito)
                {
                    ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarPontoB.Execute(new object());
                }

            }
        }

        /// <summary>
        /// Restart request shared with the event handler. ReiniciarControlador sets it just before
        /// finishing, and the handler clears it just before initializing.
        /// </summary>
        private bool reiniciarDispositivoTrabalhando;

        /// <summary>
        /// Unlike TaskBotaoOcultarExibirBandeira, this toggle first awaits SwitchTo on the base
        /// SynchronizationContext before changing the navigation flag. TaskRealinhar does the same
        /// for MenuRealinhamento.
        /// </summary>
        private async Task TaskBordadura()
        {
            await SynchronizationContext.SwitchTo();
            navegacao.MenuNovoBordadura = !navegacao.MenuNovoBordadura;
        }
        private Task TaskBotaoBandeira()
        {
            ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarBandera.Execute(new object());
            return Task.CompletedTask;
        }

        private async Task TaskMarcarPontoA()
        {
            if (!pontoACriado)
            {
                ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarPontoA.Execute(new object());
                pontoACriado = true;
            }
            else
            {
                
                var avisoSistemaPresenter = fabricaAvisoSistemaPresenter.Create();
                // Same flow as Point B: a fresh notice presenter with a yes/no question, and a new
                // mark only when the chosen option is NaoAceito.
                var resultadoAvisoSistemaPresenter = await NavigationController.PushAsync(avisoSistemaPresenter, new EntradaAvisoSistema(TipoAvisoSistema.OpcaoSimNao,
                    "Nova marcação de ponto", "Deseja fazer uma nova marcação de Ponto A", "", "", "" )).WithSync();

                if(resultadoAvisoSistemaPresenter.OpcaoSelecionada == OpcoesAvisoSistema.NaoAceito)
                {
                    ModeloAplicacaoControladorVeiculoGuia.ComandoMarcarPontoA.Execute(new object());                    
                }
                
            }
        }
        /// <summary>
        /// Shows the configuration content but leaves EnumTiposDeTelas as it was, unlike
        /// TaskExibirConfiguracao. The screen type can then disagree with the content shown.
        /// </summary>
        private Task TarefaExibirIndicadores()
        {
            ConteudoAtual = configuracao;
            return Task.CompletedTask;
        }
        private Task TaskComandoRetaAb()
        {
            ModeloAplicacaoControladorVeiculoGuia.ComandoTipoDeLinhaRetaAb.Execute(new object());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Toggles the status of both controllers in a fixed order: spray bridge first, then guide
        /// vehicle. Each command gets a null parameter.
        /// </summary>
        private Task TaskComandoBotaoPower()
        {
            ModeloAplicacaoControladorPulverizacaoPonteH.ComandoAlteraStatus.Execute(null);
            ModeloAplicacaoControladorVeiculoGuia.ComandoAlteraStatus.Execute(null);
            return Task.CompletedTask;
        }
        private async Task TaskRealinhar()
        {
            await SynchronizationContext.SwitchTo();
            navegacao.MenuRealinhamento = !navegacao.MenuRealinhamento;
        }
        

        /// <summary>
        /// The screen type is set before the content, so PropertyChanged for EnumTiposDeTelas is
        /// raised before the one for ConteudoAtual.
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
        /// Starts the controllers only when both references are null. If either exists, for example
        /// a live spray bridge with no vehicle controller, both are finished and the start waits
        /// for ControladorFinalizado.
        /// </summary>
        private void ReiniciarControlador()
        {
            if (ModeloAplicacaoControladorPulverizacaoPonteH.Controlador == null && ModeloAplicacaoControladorVeiculoGuia.Controlador == null)
            {
                ComandoInicializar.Execute(null);
            }
            else
            {
                // The flag is set before ComandoFinalizar runs, so a ControladorFinalizado raised
                // during that call already sees the restart request.
                reiniciarDispositivoTrabalhando = true;
                ComandoFinalizar.Execute(null);
            }
        }     

        /// <summary>
        /// Runs for every ControladorFinalizado event. It only acts when ReiniciarControlador set
        /// the restart flag, so an ordinary shutdown does not start the controllers again. Both
        /// controllers are started again, as on ReiniciarControlador's direct path.
        /// </summary>
        private async Task EventoDispositivoControladorFinalizado(ControladorFinalizado notification, CancellationToken cancellationtoken)
        {
            if (!reiniciarDispositivoTrabalhando)
                return;

            // Polls every 200 ms until the spray bridge and vehicle controller references are
            // cleared, so ComandoInicializar never runs while an old controller is still attached.
            // The token passed by the bus cancels the wait.
            while (ModeloAplicacaoControladorPulverizacaoPonteH.Controlador != null || ModeloAplicacaoControladorVeiculoGuia.Controlador != null)
            {
                // If the token is cancelled, Task.Delay throws and the method exits with the flag
                // still set. The next ControladorFinalizado then starts the wait again.
                await Task.Delay(200, cancellationtoken).WithSync();
            }
            // Cleared before ComandoInicializar, so later finish events from an ordinary shutdown
            // are ignored by the early return above.
            reiniciarDispositivoTrabalhando = false;
            ComandoInicializar.Execute(null);
        }

        /// <summary>
        /// Releases the finish-notice subscription when the selector is destroyed. It is kept
        /// while the screen is closed, because every later opening may restart the controllers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The subscription is released before the base class disposes its own state.
            disposableContainer.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Explicit interface implementation that exposes the base class's MonitorDispositivos
        /// through ISeletorModeloApresentacaoSprayer.
        /// </summary>
        MonitorDispositivos ISeletorModeloApresentacaoSprayer.MonitorDispositivos => MonitorDispositivos;
    }
}
