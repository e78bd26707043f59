/*
 * Backs the screen for the distance between the GPS and the central section, built the same way as
 * the GPS-to-application screen. Its two direction buttons, ParaTras and ParaFrente, are a two-way
 * toggle: each handler sets its own EstadosDoBotao to Pressionado and the other to Normal. The
 * view sees these values through properties that notify only on a real change. Confirmar and
 * Voltar both pop the screen off the NavigationController. No measurement is stored, and the
 * lifecycle hooks are empty.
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
    /// View model da tela distancia entre gps e secao central.
    /// </summary>
    public class DistanciaEntreGpsEaSecaoCentralViewModel : ModeloApresentacaoBase<Void, Void>
    {
        /// <summary>
        /// Direction button states; the constructor sets ParaFrente to Pressionado, and ParaTras
        /// holds the enum's default value until the first press.
        /// </summary>
        private EstadosDoBotao
            estadoBtnDistanciaGpsSecaoCentralParaTras,
            estadoBtnDistanciaGpsSecaoCentralParaFrente;

        private readonly SynchronizedCommand
            comandoBtnDistanciaGpsSecaoCentralParaTras,
            comandoBtnDistanciaGpsSecaoCentralParaFrente,
            comandoBtnConfirmar, comandoBtnVoltar;

        public DistanciaEntreGpsEaSecaoCentralViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
            SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            estadoBtnDistanciaGpsSecaoCentralParaFrente = EstadosDoBotao.Pressionado;

            // Each command is a SynchronizedCommand with DiscardParallelExecution and the same
            // flag, wrapping the matching handler; the ICommand properties below are what the view
            // binds to.
            this.comandoBtnDistanciaGpsSecaoCentralParaTras = new SynchronizedCommand(this.TaskBtnDistanciaGpsSecaoCentralParaTras, SynchronizationBehavior.DiscardParallelExecution, true);
            this.comandoBtnDistanciaGpsSecaoCentralParaFrente = new SynchronizedCommand(this.TaskBtnDistanciaGpsSecaoCentralParaFrente, SynchronizationBehavior.DiscardParallelExecution, true);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.DiscardParallelExecution, true);
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.DiscardParallelExecution, true);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.DiscardParallelExecution, true);

            // Kept only so the view can bind through it; nothing in this class reads or changes
            // it.
            this.SprayerViewModel = sprayerViewModel;
        }

        #region Comandos

        public ICommand BtnDistanciaGpsSecaoCentralParaTras => this.comandoBtnDistanciaGpsSecaoCentralParaTras;

        public ICommand BtnDistanciaGpsSecaoCentralParaFrente => this.comandoBtnDistanciaGpsSecaoCentralParaFrente;

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public ICommand BtnVoltar => this.comandoBtnVoltar;

        #endregion Comandos

        #region Propriedades

        public EstadosDoBotao EstadoBtnDistanciaGpsSecaoCentralParaTras
        {
            get => this.estadoBtnDistanciaGpsSecaoCentralParaTras;
            set
            {
                // The equality check means repeated presses of the same button raise no
                // PropertyChanged event.
                if (this.estadoBtnDistanciaGpsSecaoCentralParaTras != value)
                {
                    this.estadoBtnDistanciaGpsSecaoCentralParaTras = value;
                    this.OnPropertyChanged(nameof(this.EstadoBtnDistanciaGpsSecaoCentralParaTras));
                }
            }
        }

        public EstadosDoBotao EstadoBtnDistanciaGpsSecaoCentralParaFrente
        {
            get => this.estadoBtnDistanciaGpsSecaoCentralParaFrente;
            set
            {
                if (this.estadoBtnDistanciaGpsSecaoCentralParaFrente != value)
                {
                    this.estadoBtnDistanciaGpsSecaoCentralParaFrente = value;
                    this.OnPropertyChanged(nameof(this.EstadoBtnDistanciaGpsSecaoCentralParaFrente));
                }
            }
        }

        public SprayerViewModel SprayerViewModel { get; }

        #endregion Propriedades

        #region Metodos

        public Task TaskBtnDistanciaGpsSecaoCentralParaTras()
        {
            // Order matters only for the sequence of notifications: this button's change is raised
            // before the other's.
            EstadoBtnDistanciaGpsSecaoCentralParaTras = EstadosDoBotao.Pressionado;
            EstadoBtnDistanciaGpsSecaoCentralParaFrente = EstadosDoBotao.Normal;

            return Task.CompletedTask;
        }

        public Task TaskBtnDistanciaGpsSecaoCentralParaFrente()
        {
            // After a ParaTras press followed by this one, ParaFrente becomes Pressionado and
            // ParaTras returns to Normal.
            EstadoBtnDistanciaGpsSecaoCentralParaFrente = EstadosDoBotao.Pressionado;
            EstadoBtnDistanciaGpsSecaoCentralParaTras = EstadosDoBotao.Normal;

            return Task.CompletedTask;
        }

        #region Ciclo de vida

        /// <summary>
        /// The screen takes Void input, and no state is reset on entry, so the button states
        /// survive between runs of the same instance.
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

        /// <summary>
        /// Identical to TaskBtnVoltar: both only pop this view model, so confirming saves nothing
        /// here.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        #endregion Metodos
    }
}
