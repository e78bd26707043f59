/*
 * Backs a screen with no editable state of its own: it keeps the injected sprayer view model for
 * binding and exposes confirm and back commands. Both commands are SynchronizedCommand wrappers
 * whose tasks pop this view model off the navigation controller, and the run start and finish
 * hooks complete at once.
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
    public class ConfiguracaoAvancadaDeControleViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        public ConfiguracaoAvancadaDeControleViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            // The commands are created before SprayerViewModel is assigned; neither task reads it,
            // so this order has no effect on their behavior.
            this.comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Skip, true);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Skip, true);

            SprayerViewModel = sprayerViewModel;
        }

        /// <summary>
        /// Assigned only in the constructor and exposed so the view can bind to the shared sprayer
        /// state.
        /// </summary>
        public SprayerViewModel SprayerViewModel { get; }

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;
        public ICommand BtnVoltar => this.comandoBtnVoltar;


        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Confirm pops the screen just as back does; changes made through bindings on
        /// SprayerViewModel are not copied or undone here.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }
        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
    }
}
