/*
 * Root screen of a sprayer application. It keeps five central content view models, and commands
 * switch which one is exposed as ConteudoAtual. It also tracks a separately selected screen, map
 * guide settings, actuator button states and an on/off flag. When a run starts, it asks the bus
 * for the device session, hands it to SprayerViewModel and keeps it for the theoretical-dose
 * screen. That screen's presenter is created once through the factory and pushed on the
 * NavigationController. The Boolean run input decides whether exiting ends the process or only
 * finishes this presenter.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Atuadores;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoIsoBus;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Solribex.Validation;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Framework.Modelo;
using Solribex.Infraestrutura.Dependency;


namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel
{
    /// <summary>
    /// The Boolean input is stored by OnRunStarting to choose how the exit button leaves. The Void
    /// output is what Finish returns when the process is not terminated.
    /// </summary>
    public class RootViewModel : ModeloApresentacaoBase<Boolean, Void>
    {
        #region conteudos principais

        /// <summary>
        /// These five fields are fixed at construction. The Exibir* tasks place one of them into
        /// ConteudoAtual, so each switch reuses the same instance and keeps its state.
        /// </summary>
        private readonly ConteudoCentralConfiguracaoIsoBusViewModel conteudoCentralConfiguracaoViewModel;
        private readonly ConteudoCentralOperacaoIsoBusViewModel conteudoCentralOperacaoViewModel;
        private readonly ConteudoCentralNavegacaoIsoBusViewModel conteudoCentralNavegacaoViewModel;
        private readonly ConteudoCentralRelatorioIsoBusViewModel conteudoCentralRelatorioViewModel;
        private readonly ConteudoCentralNavegacao2ViewModel conteudoCentralNavegacao2ViewModel;
        /// <summary>
        /// The factory is only called when doseTeoricaViewModel is still null. After that, the
        /// command and the DoseTeoricaViewModel property share the single cached presenter.
        /// </summary>
        private readonly Factory<PresenterBase<DoseTeoricaViewModel, SessaoDoDispositivo, Void>> fabricaDoseTeoricaViewModel;
        private PresenterBase<DoseTeoricaViewModel, SessaoDoDispositivo, Void> doseTeoricaViewModel;
        #endregion

        #region Declaração dos comandos

        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnDoseTeorica;
        private readonly SynchronizedCommand comandoBtnSair;
        private readonly SynchronizedCommand comandoBtnVoltar;

        #endregion

        /// <summary>
        /// Copied from the run input at the end of OnRunStarting. True makes a confirmed exit end
        /// the process, and false makes it finish this presenter.
        /// </summary>
        private Boolean fecharAppBtnSair;
        private Boolean aplicacaoLigada;
        private Boolean isTaxaFixaEVariada;
        /// <summary>
        /// Updated only by the Exibir* tasks, together with ConteudoAtual. The separate
        /// telaSelecionada field is changed by the constructor and the TaskNavegar* methods
        /// instead.
        /// </summary>
        private EnumTelaRoot enumTelaRoot;
        private IModeloApresentacaoConteudoPrincipal conteudoAtual;
        private SessaoDoDispositivo sessaoDoDispositivo;
        private Int32 guideZoom;
        private Byte guiderPerspectiva;
        private Byte guideModoNavegacao;
        private ICommand btnConfiguracaoTrabalho;
        private ObservableCollection<Atuador> atuadores;
        private EnumTelaRoot telaSelecionada;

        public RootViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            Factory<PresenterBase<DoseTeoricaViewModel, SessaoDoDispositivo, Void>> fabricaDoseTeoricaViewModel,
            SprayerViewModel sprayerViewModel,
            ConteudoCentralConfiguracaoIsoBusViewModel conteudoCentralConfiguracaoViewModel,
            ConteudoCentralOperacaoIsoBusViewModel conteudoCentralOperacaoViewModel,
            ConteudoCentralNavegacaoIsoBusViewModel conteudoCentralNavegacaoViewModel,
            ConteudoCentralRelatorioIsoBusViewModel conteudoCentralRelatorioViewModel,
            ConteudoCentralNavegacao2ViewModel conteudoCentralNavegacao2ViewModel,
            SynchronizationContext synchronizationContext)
            : base(bus, messageDialog, navigationController)
        {
            // SprayerViewModel is stored before the argument checks and is not checked itself.
            // OnRunStarting dereferences it whenever a session is found.
            SprayerViewModel = sprayerViewModel;
            // Only TelaSelecionada is given a start value. EnumTelaRoot keeps its default and
            // ConteudoAtual stays null until one of the Exibir commands runs.
            TelaSelecionada = EnumTelaRoot.Configuracao;
            IsTaxaFixaEVariada = true;

            // Only four of the five central content arguments are checked here. The relatório view
            // model is stored without a check.
            Requires.NotNull(conteudoCentralConfiguracaoViewModel, nameof(conteudoCentralConfiguracaoViewModel));
            Requires.NotNull(conteudoCentralOperacaoViewModel, nameof(conteudoCentralOperacaoViewModel));
            Requires.NotNull(conteudoCentralNavegacaoViewModel, nameof(conteudoCentralNavegacaoViewModel));
            Requires.NotNull(conteudoCentralNavegacao2ViewModel, nameof(conteudoCentralNavegacao2ViewModel));

            this.fabricaDoseTeoricaViewModel = fabricaDoseTeoricaViewModel;

            this.conteudoCentralConfiguracaoViewModel = conteudoCentralConfiguracaoViewModel;
            this.conteudoCentralRelatorioViewModel = conteudoCentralRelatorioViewModel;
            this.conteudoCentralOperacaoViewModel = conteudoCentralOperacaoViewModel;
            this.conteudoCentralNavegacaoViewModel = conteudoCentralNavegacaoViewModel;
            this.conteudoCentralNavegacao2ViewModel = conteudoCentralNavegacao2ViewModel;

#pragma warning disable 4014
            ExibirConfiguracao = new SynchronizedCommand(TarefaExibirConfiguracao);
            ExibirRelatorio = new SynchronizedCommand(TarefaExibirRelatorio);
            ExibirOperacao = new SynchronizedCommand(TarefaExibirOperacao);
            ExibirNavegacao = new SynchronizedCommand(TarefaExibirNavegacao);
            ExibirNavegacao2 = new SynchronizedCommand(TarefaExibirNavegacao2);

            // Unlike the other commands, this one wraps a method that takes an Object parameter.
            // That method does not use the parameter.
            ComandoInicarPararSimulacao = new SynchronizedCommand(InicarPararSimulacao);

            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnDoseTeorica = new SynchronizedCommand(TaskBtnDoseTeorica);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoBtnSair = new SynchronizedCommand(TaskBtnSair);
#pragma warning restore 4014

        }


        #region Navegacao

        public ICommand ExibirOperacao { get; }
        public ICommand ExibirConfiguracao { get; }
        public ICommand ExibirRelatorio { get; }
        public ICommand ExibirNavegacao { get; }
        public ICommand ExibirNavegacao2 { get; }

        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => comandoBtnVoltar;

        public EnumTelaRoot EnumTelaRoot
        {
            get => enumTelaRoot;
            set
            {
                // Returning early on an equal value means listeners are notified only when the
                // screen value really changes.
                if (enumTelaRoot == value)
                    return;

                enumTelaRoot = value;
                OnPropertyChanged(nameof(EnumTelaRoot));
            }
        }

        public IModeloApresentacaoConteudoPrincipal ConteudoAtual
        {
            get => conteudoAtual;
            set
            {
                if (Equals(conteudoAtual, value))
                    return;

                conteudoAtual = value;
                OnPropertyChanged(nameof(ConteudoAtual));
            }
        }

        public SynchronizedCommand ComandoInicarPararSimulacao { get; }

        public ObservableCollection<IModeloApresentacaoConteudoPrincipal> ConteudosPrincipais { get; }

        /// <summary>
        /// The presenter is created on first use, or reused if the DoseTeoricaViewModel property
        /// already created it. It is then pushed with the current session value.
        /// ConfigureAwait(true) resumes on the captured context after the push completes.
        /// </summary>
        public async Task TaskBtnDoseTeorica()
        {
            if (doseTeoricaViewModel == null)
            {
                doseTeoricaViewModel = fabricaDoseTeoricaViewModel.Create();
            }

            await NavigationController.PushAsync<DoseTeoricaViewModel, SessaoDoDispositivo>(doseTeoricaViewModel, SessaoDoDispositivo).ConfigureAwait(true);
        }

        /// <summary>
        /// Sets the screen marker before the content. Listeners on EnumTelaRoot therefore still see
        /// the previous ConteudoAtual when they are notified. The task is already complete when
        /// returned.
        /// </summary>
        private Task TarefaExibirConfiguracao()
        {
            EnumTelaRoot = EnumTelaRoot.Configuracao;
            ConteudoAtual = conteudoCentralConfiguracaoViewModel;
            return Task.CompletedTask;
        }


        private Task TarefaExibirRelatorio()
        {
            EnumTelaRoot = EnumTelaRoot.Relatorio;
            ConteudoAtual = conteudoCentralRelatorioViewModel;
            return Task.CompletedTask;
        }

        private Task TarefaExibirOperacao()
        {
            EnumTelaRoot = EnumTelaRoot.Operacao;
            ConteudoAtual = conteudoCentralOperacaoViewModel;
            return Task.CompletedTask;
        }

        private Task TarefaExibirNavegacao()
        {
            EnumTelaRoot = EnumTelaRoot.Navegacao;
            ConteudoAtual = conteudoCentralNavegacaoViewModel;
            return Task.CompletedTask;
        }

        private Task TarefaExibirNavegacao2()
        {
            EnumTelaRoot = EnumTelaRoot.Navegacao2;
            ConteudoAtual = conteudoCentralNavegacao2ViewModel;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Pops this presenter with a Boolean result type. BtnVoltar runs exactly the same steps,
        /// so both buttons currently leave the screen the same way.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync<Boolean>(this).WithSync();
        }

        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync<Boolean>(this).WithSync();
        }

        #endregion

        /// <summary>
        /// Uses the same lazy creation as TaskBtnDoseTeorica. Reading this property before the
        /// button is pressed creates the presenter that the button will later push.
        /// </summary>
        public PresenterBase<DoseTeoricaViewModel, SessaoDoDispositivo, Void> DoseTeoricaViewModel
        {
            get
            {
                if (doseTeoricaViewModel == null)
                    doseTeoricaViewModel = fabricaDoseTeoricaViewModel.Create();

                return doseTeoricaViewModel;
            }
        }

        public SprayerViewModel SprayerViewModel { get; }

        /// <summary>
        /// The private setter is called only from OnRunStarting. It raises a change notification
        /// only when the new session differs by Equals.
        /// </summary>
        public SessaoDoDispositivo SessaoDoDispositivo
        {
            get => sessaoDoDispositivo;
            private set
            {
                if (Equals(sessaoDoDispositivo, value))
                    return;

                sessaoDoDispositivo = value;
                OnPropertyChanged(nameof(SessaoDoDispositivo));
            }
        }

        /// <summary>
        /// TaskGuideZoom changes this value in steps. It checks the bound of ±20 against the value
        /// before adding the step, so the result can pass the bound by part of one step.
        /// </summary>
        public Int32 GuideZoom
        {
            get => guideZoom;
            set
            {
                if (guideZoom == value)
                    return;

                guideZoom = value;
                OnPropertyChanged(nameof(GuideZoom));
            }
        }

        public Byte GuiderPerspectiva
        {
            get => guiderPerspectiva;
            set
            {
                if (guiderPerspectiva == value)
                    return;

                guiderPerspectiva = value;
                OnPropertyChanged(nameof(GuiderPerspectiva));
            }
        }

        public Byte GuideModoNavegacao
        {
            get => guideModoNavegacao;
            set
            {
                if (guideModoNavegacao == value)
                    return;

                guideModoNavegacao = value;
                OnPropertyChanged(nameof(GuideModoNavegacao));
            }
        }

        public ICommand BtnDoseTeorica => comandoBtnDoseTeorica;

        public ICommand BtnConfiguracaoTrabalho
        {
            get => btnConfiguracaoTrabalho;
            set
            {
                if (Equals(btnConfiguracaoTrabalho, value))
                    return;

                btnConfiguracaoTrabalho = value;
                OnPropertyChanged(nameof(BtnConfiguracaoTrabalho));
            }
        }

        public ICommand BtnSair => comandoBtnSair;

        /// <summary>
        /// Compares through the Atuadores getter, which returns the same field, so an equal
        /// collection raises no notification.
        /// </summary>
        public ObservableCollection<Atuador> Atuadores
        {
            get => atuadores;
            set
            {
                if (Equals(Atuadores, value))
                    return;

                atuadores = value;
                OnPropertyChanged(nameof(Atuadores));
            }
        }

        /// <summary>
        /// Set to Configuracao in the constructor and changed by the TaskNavegar* methods. It is
        /// not tied to ConteudoAtual.
        /// </summary>
        public EnumTelaRoot TelaSelecionada
        {
            get => telaSelecionada;
            set
            {
                if (telaSelecionada == value)
                    return;

                telaSelecionada = value;
                OnPropertyChanged(nameof(TelaSelecionada));
            }
        }

        public Boolean IsTaxaFixaEVariada
        {
            get
            {
                return isTaxaFixaEVariada;
            }

            set
            {
                if (isTaxaFixaEVariada != value)
                {
                    isTaxaFixaEVariada = value;
                    OnPropertyChanged(nameof(IsTaxaFixaEVariada));
                }
            }
        }

        public Boolean AplicacaoLigada
        {
            get
            {
                return aplicacaoLigada;
            }

            set
            {
                if (aplicacaoLigada != value)
                {
                    aplicacaoLigada = value;
                    OnPropertyChanged(nameof(AplicacaoLigada));
                }
            }
        }

        /// <summary>
        /// Changes no state. It yields once, then waits about 500 ms and resumes on the captured
        /// context.
        /// </summary>
        public async Task TaskBtnConfiguracaoTrabalho()
        {
            await Task.Yield();
            await Task.Delay(500).ConfigureAwait(true);
          
        }

        /// <summary>
        /// Flips the flag on each call, so two calls in a row bring it back to its original value.
        /// Each flip raises a change notification.
        /// </summary>
        public Task TaskBtnConfiguracaoPower()
        {
            AplicacaoLigada = !AplicacaoLigada;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Any state other than Normal (off) becomes Normal, and only Normal becomes Pressionado
        /// (on). A parameter that is not an Atuador is ignored.
        /// </summary>
        public Task TaskBtnOperacaoAtuadores(Object parametro)
        {
            if (parametro is Atuador atuador)
            {
                atuador.Estado = atuador.Estado != EstadosDoBotao.Normal ? EstadosDoBotao.Normal : EstadosDoBotao.Pressionado;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Only a boxed Int32 is accepted, and a string "3" is ignored. In the default unchecked
        /// context the Byte cast keeps the low 8 bits, so 300 becomes 44 and -1 becomes 255.
        /// </summary>
        private Task TaskGuidePerspectiva(Object arg)
        {
            if (arg is Int32 p)
                GuiderPerspectiva = (Byte)p;

            return Task.CompletedTask;
        }

        private Task TaskGuideModoNavegacao()
        {
            // Works as a two-way toggle, but any nonzero value goes to 0. For example, 0 becomes
            // 1, while both 1 and 2 become 0.
            GuideModoNavegacao = GuideModoNavegacao == 0 ? (Byte)1 : (Byte)0;

            return Task.CompletedTask;
        }

        private Task TaskGuideZoom(Object arg)
        {
            // The argument is cast to String first, so a boxed number throws InvalidCastException.
            // A null argument or non-numeric text makes TryParse fail, and the zoom is left
            // unchanged.
            if (Int32.TryParse((String)arg, out Int32 z))
            {
                // The limit checks the current zoom before the step is added. Example: zoom 18
                // with "+5" becomes 23, and every later positive step is refused. Zoom -20 with
                // "-1" is refused, while "+1" is applied. A step of "0" passes both checks and
                // changes nothing.
                if (z > 0 && GuideZoom >= 20)
                {
                    return Task.CompletedTask;
                }
                else if (z < 0 && GuideZoom <= -20)
                {
                    return Task.CompletedTask;
                }

                GuideZoom += z;
            }

            return Task.CompletedTask;
        }


        /// <summary>
        /// These navigation tasks only change TelaSelecionada. EnumTelaRoot and ConteudoAtual stay
        /// as the Exibir tasks last left them.
        /// </summary>
        private Task TaskNavegarOperacao()
        {
            TelaSelecionada = EnumTelaRoot.Operacao;
            return Task.CompletedTask;
        }

        private Task TaskNavegarConfiguracao()
        {
            TelaSelecionada = EnumTelaRoot.Configuracao;
            return Task.CompletedTask;
        }

        private Task TaskNavegarNavegacao()
        {
            TelaSelecionada = EnumTelaRoot.Navegacao;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Asks the bus for the open device session before the screen runs. If no session is
        /// returned, the warning is shown and the run still continues; otherwise the session's job
        /// and device records are loaded into SprayerViewModel. The session is assigned from
        /// the out value either way.
        /// </summary>
        protected override async Task OnRunStarting(Boolean input)
        {
            Result<SessaoDoDispositivo, AvisosSessaoDoDispositivo> resultadoObterSessaoDoDispositivo = await Bus
                .Send(new ObterSessaoDoDispositivo())
                .WithSync();

            // The warning value is only used when no session is returned. In that case its text is
            // shown in the dialog and SprayerViewModel is not initialized.
            if (!resultadoObterSessaoDoDispositivo.TryGetValue(out SessaoDoDispositivo sessaoDoDispositivo, out AvisosSessaoDoDispositivo aviso))
                await MessageDialog
                        .ShowAsync("Sessao do dispositivo nao está aberta", aviso.ToString())
                        .WithSync();
            else
                await SprayerViewModel.InicializarControlador(sessaoDoDispositivo).WithSync();

            // Assigned only after the dialog or the controller initialization has finished.
            // Listeners therefore see the session change after SprayerViewModel has been set up
            // with it.
            SessaoDoDispositivo = sessaoDoDispositivo;

            // Stored last, so the exit button's choice follows the input of the most recent run.
            fecharAppBtnSair = input;
        }

        /// <summary>
        /// There is nothing to release when the run finishes. The session, the cached dose
        /// presenter and the content view models are kept as they are.
        /// </summary>
        protected override Task OnRunFinishing()
        {

            return Task.CompletedTask;
        }


        private async Task TaskBtnSair()
        {
            // Nothing happens unless the answer is Yes. Any other answer leaves the screen open
            // and does not change the exit flag.
            var messageDialogResult = await MessageDialog.ShowQuestionAsync("Deseja sair da aplicação?").WithSync();
            if (messageDialogResult == MessageDialogResult.Yes)
            {
                // Environment.Exit(0) ends the whole process at once with exit code 0, without
                // finishing this presenter. Otherwise Finish completes the run with Void.Value.
                if (fecharAppBtnSair)
                    Environment.Exit(0);
                else
                    await Finish(Void.Value).WithSync();
            }
        }

        #region Visualizar

        /// <summary>
        /// The command parameter is ignored. Starting or stopping the simulation is handed to
        /// SprayerViewModel, and the task completes when that call completes.
        /// </summary>
        protected async Task InicarPararSimulacao(Object parameter)
        {
            await SprayerViewModel.InicarPararSimulacao().WithSync();
        }

        #endregion

    }
}
