/*
 * Backs a warning popup with no input and no output that offers three exits. Back and the
 * CalcularPulsosFluxometroComandoViewModel command both pop one page and call Finish. Confirm
 * instead pops to the navigation root and then calls Finish. The extra command differs from back
 * only in awaiting Finish with ConfigureAwait(true) rather than WithSync.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp.Avisos
{
    public class AvisoVolumeColetadoNaoInformadoPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        /// <summary>
        /// Bound through CalcularPulsosFluxometroComandoViewModel; its task is private and can be
        /// reached only through this command.
        /// </summary>
        private readonly SynchronizedCommand comandoCalcularPulsosFluxometroComando;

        public AvisoVolumeColetadoNaoInformadoPopUpViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskVoltar);
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
            this.comandoCalcularPulsosFluxometroComando = new SynchronizedCommand(this.TaskCalcularPulsosFluxometroComando);
        }

        public override ICommand BtnVoltar => comandoBtnVoltar;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand CalcularPulsosFluxometroComandoViewModel => comandoCalcularPulsosFluxometroComando;

        private async Task TaskCalcularPulsosFluxometroComando()
        {
            UILivre = false;
            await NavigationController.PopAsync().WithSync();

            // ConfigureAwait(true) resumes on the captured context, so the UILivre write that
            // follows runs there.
            await Finish(Void.Value).ConfigureAwait(true);
            UILivre = true;
        }
        /// <inheritdoc />
        public override async void TaskBtnVoltar() => await TaskVoltar().WithSync();

        /// <inheritdoc />
        private async Task TaskVoltar()
        {
            UILivre = false;
            await NavigationController.PopAsync().WithSync();

            await Finish(Void.Value).WithSync();
            UILivre = true;
        }

        public async Task TaskBtnConfirmar()
        {
            UILivre = false;
            // Unlike the other two exits, this one clears every page above the root before the run
            // is finished.
            await NavigationController.PopToRootAsync().WithSync();

            await Finish(Void.Value).WithSync();
            UILivre = true;
        }

        /// <inheritdoc />
        protected override Task OnRunStarting(Void input)
        {
            // Every run starts with UILivre true.
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
