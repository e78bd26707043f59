/*
 * Backs the theoretical dose screen, which receives a SessaoDoDispositivo as its run input.
 * Tapping the dose image flips two visibility flags, which start opposite, so the view switches
 * between a fixed-rate panel and a variable-rate panel. The LarguraDasSecoes button pushes a
 * section-width presenter. It creates that presenter from an injected factory on first use and
 * reuses it afterwards, and it shows the button as Pressionado while the push is awaited.
 * Confirmar and Voltar both pop this screen with a SessaoDoDispositivo type argument.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    /// <summary>
    /// View model da tela Dose teorica.
    /// </summary>
    public class DoseTeoricaViewModel : ModeloApresentacaoBase<SessaoDoDispositivo, Void>
    {
        /// <summary>
        /// The factory is used at most once per instance, because the created presenter is cached
        /// in the field below.
        /// </summary>
        private readonly Factory<PresenterBase<LarguraDasSecoesViewModel, Void, Void>> fabricaLarguraDasSecoesViewModel;

        /// <summary>
        /// Null until the first LarguraDasSecoes press, then reused for every later press.
        /// </summary>
        private PresenterBase<LarguraDasSecoesViewModel, Void, Void> larguraDasSecoesViewModel;

        private readonly SynchronizedCommand
            comandoBtnLarguraDasSecoes,
            comandoBtnVoltar,
            comandoBtnConfirmar,
            comandoImagemDoseTeoricaClicada;

        /// <summary>
        /// Set both by Run and by OnRunStarting.
        /// </summary>
        private SessaoDoDispositivo sessaoDoDispositivo;

        private EstadosDoBotao
            estadoBtnLarguraDasSecoes;

        public DoseTeoricaViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
            SprayerViewModel sprayerViewModel, Factory<PresenterBase<LarguraDasSecoesViewModel, Void, Void>> fabricaLarguraDasSecoesViewModel) : base(bus, messageDialog, navigationController)
        {
            SprayerViewModel = sprayerViewModel;
            this.fabricaLarguraDasSecoesViewModel = fabricaLarguraDasSecoesViewModel;

            // Starting as false and true, and always flipped together on image click, keeps
            // exactly one of the two panels visible: variable rate first, fixed rate after one
            // click, back after two.
            this.telaTaxaFixaVisivel = false;
            this.telaTaxaVariadaVisivel = true;

            this.comandoBtnLarguraDasSecoes = new SynchronizedCommand(this.TaskBtnLarguraDasSecoes, SynchronizationBehavior.DiscardParallelExecution, true);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.DiscardParallelExecution, true);
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.DiscardParallelExecution, true);
            // The four commands share the same SynchronizedCommand settings:
            // DiscardParallelExecution and the same flag.
            this.comandoImagemDoseTeoricaClicada = new SynchronizedCommand(this.TaskImagemDoseTeoricaClicada, SynchronizationBehavior.DiscardParallelExecution, true);
        }

        #region Comandos

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public ICommand BtnVoltar => this.comandoBtnVoltar;

        public ICommand BtnImagemDoseTeoricaClicada => this.comandoImagemDoseTeoricaClicada;

        public ICommand BtnLarguraDasSecoes => this.comandoBtnLarguraDasSecoes;

        #endregion Comandos

        #region Propriedades

        public SprayerViewModel SprayerViewModel { get; }

        private bool telaTaxaFixaVisivel;

        public bool TelaTaxaFixaVisivel
        {
            get => telaTaxaFixaVisivel;
            set
            {
                if (telaTaxaFixaVisivel != value)
                {
                    telaTaxaFixaVisivel = value;
                    this.OnPropertyChanged(nameof(this.TelaTaxaFixaVisivel));
                }
            }
        }

        private bool telaTaxaVariadaVisivel;

        public bool TelaTaxaVariadaVisivel
        {
            get => telaTaxaVariadaVisivel;
            set
            {
                if (telaTaxaVariadaVisivel != value)
                {
                    telaTaxaVariadaVisivel = value;
                    this.OnPropertyChanged(nameof(this.TelaTaxaVariadaVisivel));
                }
            }
        }

        public EstadosDoBotao EstadoBtnLarguraDasSecoes
        {
            get => this.estadoBtnLarguraDasSecoes;
            set
            {
                if (this.estadoBtnLarguraDasSecoes != value)
                {
                    this.estadoBtnLarguraDasSecoes = value;
                    this.OnPropertyChanged(nameof(this.EstadoBtnLarguraDasSecoes));
                }
            }
        }

        #endregion Propriedades

        #region Metodos

        /// <summary>
        /// Public alternative path that only stores the session; unlike OnRunStarting, it does not
        /// check it for null.
        /// </summary>
        public void Run(SessaoDoDispositivo sessaoDoDispositivo)
        {
            this.sessaoDoDispositivo = sessaoDoDispositivo;
        }

        public async Task TaskBtnLarguraDasSecoes()
        {
            // The state goes Pressionado before the push and goes back to Normal only once
            // PushAsync's task completes, so it stays pressed while the other screen is on the
            // stack.
            this.EstadoBtnLarguraDasSecoes = EstadosDoBotao.Pressionado;

            if (this.larguraDasSecoesViewModel == null)
            {
                this.larguraDasSecoesViewModel = fabricaLarguraDasSecoesViewModel.Create();
            }

            // ConfigureAwait(true) resumes on the captured context, so the state change that
            // follows raises its notification there.
            await this.NavigationController.PushAsync(larguraDasSecoesViewModel).ConfigureAwait(true);

            this.EstadoBtnLarguraDasSecoes = EstadosDoBotao.Normal;
        }

        #region Ciclo de vida

        protected override Task OnRunStarting(SessaoDoDispositivo input)
        {
            // Stores the input and then passes it to Validation.Requires.NotNull, so a null
            // session is rejected at the start of the run.
            this.sessaoDoDispositivo = input;
            Validation.Requires.NotNull(sessaoDoDispositivo, nameof(sessaoDoDispositivo));

            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        #endregion Ciclo de vida

        private async Task TaskBtnConfirmar()
        {
            // Both exits pop with the SessaoDoDispositivo type argument and do the same thing; the
            // dose panels keep their current visibility.
            await this.NavigationController.PopAsync<SessaoDoDispositivo>(this).WithSync();
        }

        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync<SessaoDoDispositivo>(this).WithSync();
        }

        private Task TaskImagemDoseTeoricaClicada()
        {
            // Each flag is read through its field and written through its property, so both
            // PropertyChanged events are raised on every click.
            TelaTaxaFixaVisivel = !telaTaxaFixaVisivel;
            TelaTaxaVariadaVisivel = !telaTaxaVariadaVisivel;

            return Task.CompletedTask;
        }

        #endregion Metodos
    }
}
