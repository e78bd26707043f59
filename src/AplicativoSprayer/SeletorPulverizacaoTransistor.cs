/*
 * Acts as the view model for a transistor sprayer setup with no vehicle controller, choosing which
 * of three central content view models is on screen. The constructor keeps the configuration,
 * navigation and operation view models and gives the configuration and operation ones a reference
 * back to this object. It then lists the three in ConteudosPrincipais, wraps each screen-switching
 * task in a SynchronizedCommand and opens on the operation content. The switching tasks only set
 * ConteudoAtual, which raises a change notification. Voltar asks for confirmation, finalizes,
 * waits and pops back to the device session, while OnRunStarting chains base setup into controller
 * initialization.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.EnumTelas;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoTransistor;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloPulverizacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer
{
    public class SeletorPulverizacaoTransistor : PulverizacaoTransistorVeiculoNenhum, ISeletorModeloApresentacaoSprayer
    {
        /// <summary>
        /// The three content view models are kept for the object's lifetime, and the switching
        /// tasks assign these same instances to ConteudoAtual.
        /// </summary>
        private readonly ConteudoCentralConfiguracaoTransistorViewModel configuracao;
        private readonly ConteudoCentralNavegacaoTransistorViewModel navegacao;
        private readonly ConteudoCentralOperacaoTransistorViewModel operacao;
        /// <summary>
        /// The backing fields are hidden from the debugger so that only their public properties
        /// show up while inspecting.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IModeloApresentacaoConteudoPrincipal conteudoAtual;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand exibirTrabalho;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand exibirDose;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ICommand sair;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EnumTiposDeTelas enumTiposDeTelas;
        public SeletorPulverizacaoTransistor(Solribex.Framework.Aplicacao.Messaging.Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, ConteudoCentralConfiguracaoTransistorViewModel conteudoCentralConfiguracaoViewModel, ConteudoCentralNavegacaoTransistorViewModel conteudoCentralNavegacaoViewModel, ConteudoCentralOperacaoTransistorViewModel conteudoCentralOperacaoViewModel, ModeloAplicacaoControladorPulverizacaoTransistor pulverizacao, ModeloAplicacaoControladorVeiculoNenhum veiculo) : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
        {
            configuracao = conteudoCentralConfiguracaoViewModel;
            navegacao = conteudoCentralNavegacaoViewModel;
            operacao = conteudoCentralOperacaoViewModel;
            // Setting ConfiguracaoSprayer lets the configuration and operation view models reach
            // this selector, and so the inherited controller members, through the
            // ISeletorModeloApresentacaoSprayer contract.
            configuracao.ConfiguracaoSprayer = this;
            operacao.ConfiguracaoSprayer = this;
            // ConteudosPrincipais holds configuration, navigation and operation in that order. It
            // is created once here and the property has no setter.
            ConteudosPrincipais = new ObservableCollection<IModeloApresentacaoConteudoPrincipal>()
            {
                configuracao,
                navegacao,
                operacao
            };
            // Each command wraps a private method that returns a Task, so the commands are fully
            // set up before the first screen is chosen below.
            ExibirIndicadores = new SynchronizedCommand(TarefaExibirIndicadores);
            ExibirOperacao = new SynchronizedCommand(TarefaExibirOeracao);
            ExibirNavegacao = new SynchronizedCommand(TarefaExibirNavegacao);
            ConfigurarSecaoPulverizacao = new SynchronizedCommand(TaskSecoesPulverizacao);
            Voltar = new SynchronizedCommand(TaskVoltar);
            // The method is called directly rather than through ExibirOperacao. Because it returns
            // an already completed task, ConteudoAtual is the operation view model by the time the
            // constructor returns.
            TarefaExibirOeracao();
        }
        /// <summary>
        /// Equals is the static object.Equals, so a null value or the instance already shown
        /// returns early, and no PropertyChanged is raised for a repeated selection.
        /// </summary>
        public IModeloApresentacaoConteudoPrincipal ConteudoAtual { get => conteudoAtual; set { if (Equals(conteudoAtual, value)) { return; } conteudoAtual = value; OnPropertyChanged(nameof(ConteudoAtual)); } }
        public ObservableCollection<IModeloApresentacaoConteudoPrincipal> ConteudosPrincipais { get; }
        public ICommand ConfigurarSecaoPulverizacao { get; }
        public ICommand Voltar { get; }
        public ICommand ExibirIndicadores { get; }
        public ICommand BotaoMargemBordadura { get; }
        public ICommand BotaoRealinharBordadura { get; }
        public ICommand BotaoReajustar { get; }
        public ICommand BotaoCriarBordadura { get; }
        public ICommand BotaoMostrarOcultarMargemBordadura { get; }
        public ICommand BotaoOcultarBordadura { get; }
        public ICommand BotaoGerenciarABReta { get; }
        public ICommand BotaoGravarCurvaLivre { get; }
        public ICommand BotaoGerenciarABCurva { get; }
        public ICommand BotaoBussola { get; }
        public ICommand BotaoCriarBandeira { get; }
        public ICommand BotaoOcultarBandeira { get; }
        public ICommand BotaoBordadura { get; }
        public ICommand BotaoAlinharTiroReto { get; }
        public ICommand ExibirTrabalho { get => exibirTrabalho; set { if (Equals(exibirTrabalho, value)) { return; } exibirTrabalho = value; OnPropertyChanged(nameof(ExibirTrabalho)); } }
        public ICommand ExibirDose { get => exibirDose; set { if (Equals(exibirDose, value)) { return; } exibirDose = value; OnPropertyChanged(nameof(ExibirDose)); } }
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
        public ICommand BotaoBandeira { get; }
        public ICommand Sair { get => sair; set { if (Equals(sair, value)) { return; } sair = value; OnPropertyChanged(nameof(Sair)); } }
        public ICommand BotaoTesoura { get; }
        public ICommand BotaoMarcar { get; }
        /// <summary>
        /// Because enum values are compared with ==, assigning the current screen type raises no
        /// notification.
        /// </summary>
        public EnumTiposDeTelas EnumTiposDeTelas { get => enumTiposDeTelas; set { if (enumTiposDeTelas == value) { return; } enumTiposDeTelas = value; OnPropertyChanged(nameof(EnumTiposDeTelas)); } }
        private Task TaskSecoesPulverizacao()
        {
            return Task.CompletedTask;
        }
        private async Task TaskVoltar()
        {
            // Only MessageDialogResult.Affirmative continues. Any other answer returns without
            // finalizing, leaving the current screen in place.
            var dialogResult = await MessageDialog.ShowQuestionAsync("Deseja sair da aplicação?").WithSync();
            if (dialogResult == MessageDialogResult.Affirmative)
            {
                // The finalize command runs first. The 500 ms pause then keeps the pop back to
                // SessaoDoDispositivo half a second behind that request.
                ComandoFinalizar.Execute(null);
                await Task.Delay(500).WithSync();
                await NavigationController.PopAsync<SessaoDoDispositivo>(this).WithSync();
            }
        }
        /// <summary>
        /// Switches the central area to the configuration view model. The operation and navigation
        /// tasks below do the same for their own instances.
        /// </summary>
        private Task TarefaExibirIndicadores()
        {
            ConteudoAtual = configuracao;
            return Task.CompletedTask;
        }
        private Task TarefaExibirNavegacao()
        {
            ConteudoAtual = navegacao;
            return Task.CompletedTask;
        }
        private Task TarefaExibirOeracao()
        {
            ConteudoAtual = operacao;
            return Task.CompletedTask;
        }
        /// <summary>
        /// The base run setup comes first, then the session's job and device records are loaded.
        /// </summary>
        protected override async Task OnRunStarting(SessaoDoDispositivo input)
        {
            await base.OnRunStarting(input);
            // The same session input goes to the controller held by the configuration view model.
            // Because this call is awaited, the run start only completes once that initialization
            // has finished.
            await configuracao.SprayerViewModel.InicializarControlador(input).WithSync();
        }

        /// <summary>
        /// The explicit interface member forwards to the inherited MonitorDispositivos, so code
        /// holding only ISeletorModeloApresentacaoSprayer can read the device monitor.
        /// </summary>
        Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao.MonitorDispositivos ISeletorModeloApresentacaoSprayer.MonitorDispositivos => MonitorDispositivos;
    }
}
