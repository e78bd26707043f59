/*
 * Backs the command error-band screen. It holds no state of its own: it exposes the
 * SprayerViewModel passed in for binding, plus Confirmar and Voltar commands that both pop the
 * screen off the NavigationController.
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
    /// View model da tela faixa de erro do comando.
    /// </summary>
    public class FaixaDeErroDoComandoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand
            comandoBtnVoltar,
            comandoBtnConfirmar;

        public FaixaDeErroDoComandoViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
            SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            // Both commands use SynchronizedCommand with DiscardParallelExecution and the same
            // flag.
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar, SynchronizationBehavior.DiscardParallelExecution, true);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar, SynchronizationBehavior.DiscardParallelExecution, true);

            this.SprayerViewModel = sprayerViewModel;
        }

        #region Comandos

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;

        public ICommand BtnVoltar => this.comandoBtnVoltar;

        #endregion Comandos

        #region Propriedades

        public SprayerViewModel SprayerViewModel { get; }

        #endregion Propriedades

        #region Metodos

        #region Ciclo de vida

        /// <summary>
        /// Takes Void input and prepares nothing when the run starts.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Same pop as TaskBtnVoltar, so confirming only closes the screen and saves nothing here.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        /// <summary>
        /// Nothing to release when the run finishes.
        /// </summary>
        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        #endregion Ciclo de vida

        #endregion Metodos
    }
}
