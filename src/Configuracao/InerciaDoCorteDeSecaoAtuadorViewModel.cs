/*
 * Exposes Confirm and Back commands and the SprayerViewModel it is given to a configuration
 * screen. Both commands do the same thing, awaiting a pop of this view model from the
 * NavigationController, so Confirm changes no setting. The start and finish hooks complete at once
 * without doing any work.
 */
using System.Threading.Tasks;

using System.Windows.Input;
using Solribex.Aplicacao.Login.Apresentacao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;


namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    public class InerciaDoCorteDeSecaoAtuadorViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        public InerciaDoCorteDeSecaoAtuadorViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);

            SprayerViewModel = sprayerViewModel;

        }

        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => comandoBtnVoltar;
        public SprayerViewModel SprayerViewModel { get; }

        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Same effect as TaskBtnVoltar; each button has its own SynchronizedCommand instance, but
        /// both lead to the same pop.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

    }
}
