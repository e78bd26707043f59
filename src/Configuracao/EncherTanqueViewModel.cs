/*
 * Backs the fill-the-tank screen. The Completar Tanque button drives a progress value from about
 * 0.1 up to about 100 in tenths, yielding between steps so the bound bar can show each value.
 * While this runs, IsTaskEncherTanqueNaoProcessando is false and the button is Pressionado. Both
 * go back to true and Normal when the loop ends. The tank capacity shown is fixed at construction.
 * Confirmar and Voltar both only pop the screen.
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
    /// View model da tela EncherTanqueViewModel.
    /// </summary>
    public class EncherTanqueViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand
            comandoBtnVoltar,
            comandoBtnConfirmar,
            comandoBtnCompletarTanque;

        private EstadosDoBotao
            estadoBtnCompletarTanque;

        /// <summary>
        /// Starts at 6500 in the constructor, and nothing in this class changes it afterwards.
        /// </summary>
        private double
            capacidadePresenteNoTanque;

        /// <summary>
        /// Raises PropertyChanged only when the new value differs; the constructor's assignment of
        /// 6500 raises it once, because the field starts at 0.
        /// </summary>
        public double CapacidadePresenteNoTanque
        {
            get => this.capacidadePresenteNoTanque;
            set
            {
                if (this.capacidadePresenteNoTanque != value)
                {
                    this.capacidadePresenteNoTanque = value;
                    this.OnPropertyChanged(nameof(this.CapacidadePresenteNoTanque));
                }
            }
        }

        /// <summary>
        /// Progress shown by the bar, written on every step of TaskCompletarTanque; it is not reset
        /// to 0 after a fill ends, so a second fill restarts from 0.1.
        /// </summary>
        private double barraDeProgressoValorAtual;
        public double BarraDeProgressoValorAtual
        {
            get => this.barraDeProgressoValorAtual;
            set
            {
                if (this.barraDeProgressoValorAtual != value)
                {
                    this.barraDeProgressoValorAtual = value;
                    this.OnPropertyChanged(nameof(this.BarraDeProgressoValorAtual));
                }
            }
        }

        private bool
            isTaskEncherTanqueNaoProcessando;

        /// <summary>
        /// True when no fill is running; the view can bind to it to enable or disable controls
        /// during the fill.
        /// </summary>
        public bool IsTaskEncherTanqueNaoProcessando
        {
            get => this.isTaskEncherTanqueNaoProcessando;
            set
            {
                if (this.isTaskEncherTanqueNaoProcessando != value)
                {
                    this.isTaskEncherTanqueNaoProcessando = value;
                    this.OnPropertyChanged(nameof(this.IsTaskEncherTanqueNaoProcessando));
                }
            }
        }

        public EncherTanqueViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
            SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            // These go through the properties, so each one that changes from its field default
            // raises a notification during construction.
            this.BarraDeProgressoValorAtual = 0.0;
            this.IsTaskEncherTanqueNaoProcessando = true;
            this.CapacidadePresenteNoTanque = 6500;

            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.DiscardParallelExecution, true);
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.DiscardParallelExecution, true);
            this.comandoBtnCompletarTanque = new SynchronizedCommand(this.TaskCompletarTanque, SynchronizationBehavior.DiscardParallelExecution, true);

            this.SprayerViewModel = sprayerViewModel;
        }

        #region Comandos

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public ICommand BtnVoltar => this.comandoBtnVoltar;

        public ICommand BtnCompletarTanque => this.comandoBtnCompletarTanque;

        #endregion Comandos

        #region Propriedades

        public EstadosDoBotao EstadoBtnCompletarTanque
        {
            get => this.estadoBtnCompletarTanque;
            set
            {
                if (this.estadoBtnCompletarTanque != value)
                {
                    this.estadoBtnCompletarTanque = value;
                    this.OnPropertyChanged(nameof(this.EstadoBtnCompletarTanque));
                }
            }
        }

        public SprayerViewModel SprayerViewModel { get; }

        #endregion Propriedades

        #region Metodos

        public async Task TaskCompletarTanque()
        {
            this.EstadoBtnCompletarTanque = EstadosDoBotao.Pressionado;

            // Cleared before the loop and set again only after it, so it stays false for the whole
            // fill.
            this.IsTaskEncherTanqueNaoProcessando = false;

            // The loop adds 0.1 by repeated floating-point addition, so values drift slightly from
            // exact tenths. It makes roughly a thousand passes, and the 100.001 bound lets the
            // last value near 100 in.
            for (double i = 0.1; i < 100.001; i = i + 0.1)
            {
                this.BarraDeProgressoValorAtual = i;

                // Task.Yield returns control before each next step, so bindings can see the
                // intermediate values rather than only the final one.
                await Task.Yield();
            }

            this.IsTaskEncherTanqueNaoProcessando = true;
            this.EstadoBtnCompletarTanque = EstadosDoBotao.Normal;
        }

        #region Ciclo de vida

        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Same pop as Voltar; the progress and capacity values are not passed back.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        #endregion Ciclo de vida

        #endregion Metodos
    }
}
