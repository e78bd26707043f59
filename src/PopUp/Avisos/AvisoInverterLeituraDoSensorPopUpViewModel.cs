/*
 * Backs a warning popup that takes no input and returns no value. The back command, reached
 * through BtnVoltar or the TaskBtnVoltar override, pops the popup page and then calls Finish.
 * Confirm only toggles UILivre and leaves the popup on the stack.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp.Avisos
{
    public class AvisoInverterLeituraDoSensorPopUpViewModel: ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        public AvisoInverterLeituraDoSensorPopUpViewModel(Bus bus, MessageDialog messageDialog,
            NavigationController navigationController)
            : base(bus, messageDialog, navigationController)
        {
            // Both commands wrap Task-returning methods; TaskVoltar is private, so this command
            // and the TaskBtnVoltar override are the only ways to reach it.
            comandoBtnVoltar = new SynchronizedCommand(TaskVoltar);
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
        }

        public override ICommand BtnVoltar => comandoBtnVoltar;

        public override ICommand BtnConfirmar => comandoBtnConfirmar;


        /// <inheritdoc />
        public override async void TaskBtnVoltar() => await TaskVoltar().WithSync();

        /// <inheritdoc />
        private async Task TaskVoltar()
        {
            UILivre = false;
            // The page is popped before Finish, so the popup is already off the navigation stack
            // when the run ends; UILivre stays false across both awaits.
            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
            UILivre = true;
        }

        public Task TaskBtnConfirmar()
        {
            UILivre = false;
            UILivre = true;

            return Task.CompletedTask;
        }

        /// <inheritdoc />
        protected override Task OnRunStarting(Void input)
        {
            // UILivre is set true on every run start, whatever an earlier step left it at.
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
