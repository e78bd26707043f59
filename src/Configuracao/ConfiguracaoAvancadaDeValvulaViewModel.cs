/*
 * Backs a screen that only exposes the injected sprayer view model and two commands. Confirm and
 * back are SynchronizedCommand wrappers whose tasks each pop this view model from the navigation
 * controller. No values are validated or saved here, and the run start and finish hooks return
 * completed tasks.
 */
#region Imports

using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

#endregion

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    public class ConfiguracaoAvancadaDeValvulaViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        public ConfiguracaoAvancadaDeValvulaViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            // Each command wraps one private task method, so the view triggers navigation only
            // through BtnConfirmar or BtnVoltar.
            this.comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Skip, true);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Skip, true);

            SprayerViewModel = sprayerViewModel;
        }

        /// <summary>
        /// Read-only after construction; the view binds through it to the sprayer state.
        /// </summary>
        public SprayerViewModel SprayerViewModel { get; }

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;
        public ICommand BtnVoltar => this.comandoBtnVoltar;


        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Awaits the pop so the command's task stays incomplete until navigation has run.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        /// <summary>
        /// Same body as the back task: it pops the screen without reading or writing any value.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
    }
}
