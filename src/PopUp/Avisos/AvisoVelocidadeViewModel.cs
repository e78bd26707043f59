/*
 * Backs a warning popup with no input and no output. Back pops one page and then calls Finish.
 * Confirm calls the base PopToRoot synchronously and does not call Finish, so only the back path
 * completes the run with Void.Value.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp.Avisos
{
    public class AvisoVelocidadeViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        public AvisoVelocidadeViewModel(Bus bus, MessageDialog messageDialog,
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
            // Awaiting the pop before Finish fixes the order: the page leaves the stack first,
            // then the run is completed.
            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
            UILivre = true;
        }

        public Task TaskBtnConfirmar()
        {
            UILivre = false;
            // Navigate main page
            PopToRoot();
            UILivre = true;

            return Task.CompletedTask;
        }

        /// <inheritdoc />
        protected override Task OnRunStarting(Void input)
        {
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
