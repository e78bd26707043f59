/*
 * Shows system information bound through the injected SprayerViewModel. Both commands pop the
 * screen with no output and make no changes, so Confirmar and Voltar behave identically.
 */
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao {

    public class InformacaoDoSistemaViewModel : ModeloApresentacaoBase<Void, Void> {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        public InformacaoDoSistemaViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController) {
            // Both commands are built the same way, so they differ only in the task each one runs.
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Sync, true);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Sync, true);
            this.SprayerViewModel = sprayerViewModel;
        }

        public ICommand BtnConfirmar => comandoBtnConfirmar;

        public ICommand BtnVoltar => comandoBtnVoltar;

        public SprayerViewModel SprayerViewModel { get; }

        protected override Task OnRunStarting(Void input) {
            // Nothing is loaded here, so the base's loading indicator is cleared at once.
            ExibirCarregamento = false;
            return Task.CompletedTask;
        }

        async Task TaskBtnConfirmar() {
            // Confirming saves nothing; it only closes the screen, exactly like TaskBtnVoltar.
            await this.NavigationController.PopAsync(this).WithSync();
        }

        async Task TaskBtnVoltar() {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        /// <summary>
        /// There are no subscriptions or resources to release when the run ends.
        /// </summary>
        protected override Task OnRunFinishing() {
            return Task.CompletedTask;
        }
    }
}
