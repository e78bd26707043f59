/*
 * Backs a warning popup with no input and no output. Closing goes through TaskVoltar, reached by
 * the BtnVoltar command or the TaskBtnVoltar override, which pops one page and then calls Finish.
 * The confirm command only turns UILivre off and on and returns a completed task, so it changes no
 * navigation.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp.Avisos
{
    public class AvisoSensorDePressaoPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        public AvisoSensorDePressaoPopUpViewModel(Bus bus, MessageDialog messageDialog,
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
            UILivre = false;
            // Popping comes before Finish, and UILivre is restored only after both awaits
            // complete; if either throws, it stays false.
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
            // Resetting UILivre here means each run begins with it true before the base start
            // logic runs.
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
