/*
 * Backs the screen for the distance between the GPS and the application point. Two direction
 * buttons, ParaTras and ParaFrente, work as a mutually exclusive pair whose EstadosDoBotao values
 * the view binds to, while Confirmar and Voltar both leave the screen. Pressing a direction button
 * sets it to Pressionado and the other to Normal through the property setters, which raise a
 * change notification only when the value really changes. No distance value is kept here, and the
 * SprayerViewModel passed in is only exposed for binding. The run lifecycle hooks do nothing, so
 * the screen takes no input and returns none.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    /// <summary>
    /// View model da tela distancia entre gps e aplicacao.
    /// </summary>
    public class DistanciaEntreGpsEaAplicacaoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand
            comandoBtnDistanciaGpsAplicacaoParaTras;

        private readonly SynchronizedCommand
            comandoBtnDistanciaGpsAplicacaoParaFrente;

        private readonly SynchronizedCommand
            comandoBtnVoltar,
            comandoBtnConfirmar;

        /// <summary>
        /// Backing fields for the two direction buttons; the handlers below set at most one of them
        /// to Pressionado.
        /// </summary>
        private EstadosDoBotao
            estadoBtnDistanciaGpsAplicacaoParaTras,
            estadoBtnDistanciaGpsAplicacaoParaFrente;

        public DistanciaEntreGpsEaAplicacaoViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
            SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            // The screen opens with ParaFrente shown as selected; the ParaTras field keeps the
            // enum's default value until a direction button is pressed.
            estadoBtnDistanciaGpsAplicacaoParaFrente = EstadosDoBotao.Pressionado;

            // All four commands wrap their handlers in SynchronizedCommand with
            // SynchronizationBehavior.DiscardParallelExecution and the same flag, so the view only
            // reaches the handlers through these ICommand wrappers.
            this.comandoBtnDistanciaGpsAplicacaoParaTras = new SynchronizedCommand(this.TaskBtnDistanciaGpsAplicacaoParaTras, SynchronizationBehavior.DiscardParallelExecution, true);

            this.comandoBtnDistanciaGpsAplicacaoParaFrente = new SynchronizedCommand(this.TaskBtnDistanciaGpsAplicacaoParaFrente, SynchronizationBehavior.DiscardParallelExecution, true);

            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.DiscardParallelExecution, true);
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.DiscardParallelExecution, true);

            this.SprayerViewModel = sprayerViewModel;
        }

        #region Comandos

        public ICommand BtnDistanciaGpsAplicacaoParaTras => this.comandoBtnDistanciaGpsAplicacaoParaTras;

        public ICommand BtnDistanciaGpsAplicacaoParaFrente => this.comandoBtnDistanciaGpsAplicacaoParaFrente;

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public ICommand BtnVoltar => this.comandoBtnVoltar;

        #endregion Comandos

        #region Propriedades

        public EstadosDoBotao EstadoBtnDistanciaGpsAplicacaoParaTras
        {
            get => this.estadoBtnDistanciaGpsAplicacaoParaTras;
            set
            {
                // Comparing first means that pressing an already selected button assigns the same
                // value and raises no PropertyChanged event.
                if (this.estadoBtnDistanciaGpsAplicacaoParaTras != value)
                {
                    this.estadoBtnDistanciaGpsAplicacaoParaTras = value;
                    this.OnPropertyChanged(nameof(this.EstadoBtnDistanciaGpsAplicacaoParaTras));
                }
            }
        }

        public EstadosDoBotao EstadoBtnDistanciaGpsAplicacaoParaFrente
        {
            get => this.estadoBtnDistanciaGpsAplicacaoParaFrente;
            set
            {
                if (this.estadoBtnDistanciaGpsAplicacaoParaFrente != value)
                {
                    this.estadoBtnDistanciaGpsAplicacaoParaFrente = value;
                    this.OnPropertyChanged(nameof(this.EstadoBtnDistanciaGpsAplicacaoParaFrente));
                }
            }
        }

        public SprayerViewModel SprayerViewModel { get; }

        #endregion Propriedades

        #region Metodos

        public Task TaskBtnDistanciaGpsAplicacaoParaTras()
        {
            // Selects this button, then clears the other one; the work is synchronous, so the
            // returned task is already complete.
            EstadoBtnDistanciaGpsAplicacaoParaTras = EstadosDoBotao.Pressionado;
            EstadoBtnDistanciaGpsAplicacaoParaFrente = EstadosDoBotao.Normal;

            return Task.CompletedTask;
        }

        public Task TaskBtnDistanciaGpsAplicacaoParaFrente()
        {
            // Mirror of the ParaTras handler: after this runs, ParaFrente is Pressionado and
            // ParaTras is Normal.
            EstadoBtnDistanciaGpsAplicacaoParaFrente = EstadosDoBotao.Pressionado;
            EstadoBtnDistanciaGpsAplicacaoParaTras = EstadosDoBotao.Normal;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Confirmar runs the same pop as Voltar, so confirming stores nothing and only closes this
        /// screen through the NavigationController.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        #region Ciclo de vida

        /// <summary>
        /// Nothing is prepared when the screen starts or finishes; the button states keep whatever
        /// they held from the last presses.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        #endregion Ciclo de vida

        #endregion Metodos
    }
}
