/*
 * Backs a popup that takes no input and returns a nullable bool. The back path and the
 * AvisoVolumeColetadoNaoInformadoPopUp command both pop one page and call Finish with true, so the
 * caller receives the same result from either. The confirm command pops nothing and never
 * finishes, so this class produces no false or null result.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp.Avisos
{
    public class AvisoTesteDeCalibracaoComandoPopUpViewModel : ModeloApresentacao<Void, bool?>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        /// <summary>
        /// This third command is exposed as AvisoVolumeColetadoNaoInformadoPopUp; unlike the back
        /// and confirm commands, it is not an override.
        /// </summary>
        private readonly SynchronizedCommand comandoAvisoVolumeColetadoNaoInformadoPopUp;

        public AvisoTesteDeCalibracaoComandoPopUpViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskVoltar);
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
            this.comandoAvisoVolumeColetadoNaoInformadoPopUp = new SynchronizedCommand(this.TaskAvisoVolumeColetadoNaoInformadoPopUp);
        }


        public override ICommand BtnVoltar => comandoBtnVoltar;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand AvisoVolumeColetadoNaoInformadoPopUp => comandoAvisoVolumeColetadoNaoInformadoPopUp;


        public async Task TaskAvisoVolumeColetadoNaoInformadoPopUp()
        {
            UILivre = false;
           // The page is popped before Finish, matching TaskVoltar, so it is gone when true is
           // reported.
           await NavigationController.PopAsync().WithSync();
            await this.Finish(true).WithSync();
            UILivre = true;
        }

        /// <inheritdoc />
        public override async void TaskBtnVoltar() => await TaskVoltar().WithSync();

        /// <inheritdoc />
        private async Task TaskVoltar()
        {
            UILivre = false;
            await NavigationController.PopAsync().WithSync();

            await Finish(true).WithSync();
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
            // Each run resets UILivre to true before handing off to the base start logic.
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
