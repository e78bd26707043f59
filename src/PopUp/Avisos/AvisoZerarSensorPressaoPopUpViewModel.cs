/*
 * Backs a warning popup with no input and no output whose back and confirm paths do the same
 * thing. Both pop the navigation stack to its root and then call Finish with Void.Value, so either
 * exit leaves only the root page.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp.Avisos
{
    public class AvisoZerarSensorPressaoPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        public AvisoZerarSensorPressaoPopUpViewModel(Bus bus, MessageDialog messageDialog,
            NavigationController navigationController)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskVoltar);
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
        }

        public override ICommand BtnVoltar => comandoBtnVoltar;

        public override ICommand BtnConfirmar => comandoBtnConfirmar;

        /// <inheritdoc />
        public override async void TaskBtnVoltar() => await TaskVoltar().WithSync();

        /// <inheritdoc />
        private async Task TaskVoltar()
        {
            // TaskVoltar serves both the BtnVoltar command and the TaskBtnVoltar override; UILivre
            // stays false until the pop and Finish have both completed.
            UILivre = false;
            // Return to main page
            await NavigationController.PopToRootAsync().WithSync();

            await Finish(Void.Value).WithSync();
            UILivre = true;
        }

        public async Task TaskBtnConfirmar()
        {
            UILivre = false;
            // Return to main page
            await NavigationController.PopToRootAsync().WithSync();

            await Finish(Void.Value).WithSync();
            UILivre = true;
        }

        /// <inheritdoc />
        protected override Task OnRunStarting(Void input)
        {
            // Resetting UILivre at start means every run opens with it true.
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
