/*
 * Steps a calibration run through the EstadosDoTesteDeCalibracao states using one repeated button,
 * and opens a pulse-calculation screen once the run reaches the right step. From Parado, Erro or
 * CalcularPulsos the button shows a system notice, and choosing Ligar moves to Estabilizando and
 * starts a three-second timer. When the timer ends it promotes the state to ColetaLiberada, but
 * only if nothing has changed it in the meantime. Pressing again while stabilizing sets Erro, and
 * pressing once collection is released sets CalcularPulsos and enables the calculate button.
 * Estado and the enable flag raise notifications only when their value actually changes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Traducao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Teste
{
    public class TesteDeCalibracaoDoComandoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        /// <summary>
        /// Called only on the first calculate press. The result is cached in the field below and
        /// pushed again on every later press.
        /// </summary>
        private readonly Factory<PresenterBase<CalcularPulsosFluxometroComandoViewModel, Void, Void>> fabricaCalcularPulsosFluxometroComandoViewModel;
        /// <summary>
        /// Unlike the calculate presenter, a new notice presenter is created each time the
        /// confirmation prompt is shown.
        /// </summary>
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;
        private PresenterBase<CalcularPulsosFluxometroComandoViewModel, Void, Void> calcularPulsosFluxometroComandoViewModel;

        readonly SynchronizedCommand comandoCalcularPulsos;
        readonly SynchronizedCommand comandoBtnAvisoLigarPulverizacao;
        readonly SynchronizedCommand comandoBtnConfirmar;
        readonly SynchronizedCommand comandoBtnVoltar;

        /// <summary>
        /// The current step of the run. TaskBtnAvisoLigarPulverizacao reads the field directly and
        /// writes it through Estado, so the view is notified.
        /// </summary>
        private EstadosDoTesteDeCalibracao estado;
        private bool btnCalcularPulsosHabilitado;
        /// <summary>
        /// Nullable, so null is a third value distinct from true and false; assigning null when it
        /// is already null counts as no change.
        /// </summary>
        private bool? retornoDoBotaoLigar;

        public TesteDeCalibracaoDoComandoViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
                                                   Factory<PresenterBase<CalcularPulsosFluxometroComandoViewModel, Void, Void>> fabricaCalcularPulsosFluxometroComandoViewModel,
                                                   Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter)
            : base(bus, messageDialog, navigationController)
        {
            this.fabricaCalcularPulsosFluxometroComandoViewModel = fabricaCalcularPulsosFluxometroComandoViewModel;
            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter;

            // Assigned through the property rather than the field, so a notification is raised
            // whenever Parado differs from the field's default value.
            this.Estado = EstadosDoTesteDeCalibracao.Parado;
            // The calculate button starts disabled. Only the step from ColetaLiberada to
            // CalcularPulsos turns it on.
            this.btnCalcularPulsosHabilitado = false;

            this.comandoCalcularPulsos = new SynchronizedCommand(TaskCalcularPulsos);
            this.comandoBtnAvisoLigarPulverizacao = new SynchronizedCommand(TaskBtnAvisoLigarPulverizacao);
            this.comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
        }

        public bool? RetornoDoBotaoLigar
        {
            get => this.retornoDoBotaoLigar;
            set
            {
                // Skips equal values so bindings are not notified without a real change.
                if (this.retornoDoBotaoLigar == value)
                    return;
                this.retornoDoBotaoLigar = value;
                this.OnPropertyChanged(nameof(RetornoDoBotaoLigar));
            }
        }

        public ICommand BtnCalcularPulsos => this.comandoCalcularPulsos;

        public ICommand BtnAvisoLigarPulverizacao => this.comandoBtnAvisoLigarPulverizacao;

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public ICommand BtnVoltar => this.comandoBtnVoltar;

        public EstadosDoTesteDeCalibracao Estado
        {
            get => this.estado;
            set
            {
                if (this.estado == value)
                    return;
                this.estado = value;
                this.OnPropertyChanged(nameof(Estado));
            }
        }

        public bool BtnCalcularPulsosHabilitado
        {
            get => this.btnCalcularPulsosHabilitado;
            set
            {
                if (this.btnCalcularPulsosHabilitado == value)
                    return;
                this.btnCalcularPulsosHabilitado = value;
                this.OnPropertyChanged(nameof(BtnCalcularPulsosHabilitado));
            }
        }

        /// <summary>
        /// Checks neither Estado nor BtnCalcularPulsosHabilitado itself, and only creates the
        /// presenter lazily before pushing it.
        /// </summary>
        public async Task TaskCalcularPulsos()
        {
            if (this.calcularPulsosFluxometroComandoViewModel == null)
                this.calcularPulsosFluxometroComandoViewModel = fabricaCalcularPulsosFluxometroComandoViewModel.Create();
            await this.NavigationController.PushAsync(this.calcularPulsosFluxometroComandoViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Confirm and Back pop this screen the same way and leave Estado as it is.
        /// </summary>
        async Task TaskBtnConfirmar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        public async Task TaskBtnAvisoLigarPulverizacao()
        {
            // These three states start a fresh attempt. The calculate button is switched off
            // before the prompt, so closing the notice without choosing Ligar keeps the state but
            // leaves the button disabled. For example, from CalcularPulsos with the button on,
            // closing the notice leaves CalcularPulsos with the button off.
            if (this.estado == EstadosDoTesteDeCalibracao.Parado || this.estado == EstadosDoTesteDeCalibracao.Erro || this.estado == EstadosDoTesteDeCalibracao.CalcularPulsos)
            {
                this.BtnCalcularPulsosHabilitado = false;
                var avisoSistemaPresenter = this.fabricaAvisoSistemaPresenter.Create();
                ResultadoAvisoSistema resultadoAvisoSistemaPresenter = await this.NavigationController.PushAsync(avisoSistemaPresenter, new EntradaAvisoSistema(TipoAvisoSistema.PromptLigarFechar, ListaTextos.AvisoTesteDeCalibracaoComandoPopUpTitulo, ListaTextos.AvisoTesteDeCalibracaoComandoPopUpLinha1, "", "", "")).WithSync();

                // Any option other than Ligar leaves Estado unchanged.
                if (resultadoAvisoSistemaPresenter.OpcaoSelecionada == OpcoesAvisoSistema.Ligar)
                {
                    this.Estado = EstadosDoTesteDeCalibracao.Estabilizando;


                    // Fire-and-forget. An async lambda passed to new Task runs as async void, so t
                    // completes at its first await and nothing here waits for it or sees its
                    // exceptions. The button returns at once. t starts on the screen's context, so
                    // the check after the delay runs there, between presses.
                    var t = new Task(async () =>
                    {
                        await Task.Delay(TimeSpan.FromSeconds(3)).ConfigureAwait(true);
                        // The recheck stops a late timer from overriding a newer step. For
                        // example: Ligar at 0 s, a second press at 1 s sets Erro, and at 3 s the
                        // timer finds Erro and leaves it alone.
                        if (this.Estado == EstadosDoTesteDeCalibracao.Estabilizando)
                        {
                            this.Estado = EstadosDoTesteDeCalibracao.ColetaLiberada;
                        }
                    });
                    t.Start(TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
            else if (this.estado == EstadosDoTesteDeCalibracao.Estabilizando)
            {
                this.BtnCalcularPulsosHabilitado = false;
                this.Estado = EstadosDoTesteDeCalibracao.Erro;
            }
            else if (this.estado == EstadosDoTesteDeCalibracao.ColetaLiberada)
            {
                this.BtnCalcularPulsosHabilitado = true;
                this.Estado = EstadosDoTesteDeCalibracao.CalcularPulsos;
            }
        }

        /// <summary>
        /// Takes no input, and OnRunFinishing clears nothing, so Estado and the cached calculate
        /// presenter stay on the instance between runs.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {

            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
    }
}
