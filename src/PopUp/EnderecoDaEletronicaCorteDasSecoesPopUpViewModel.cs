/*
 * Shows a popup with one follow-on screen, reached through its own command, plus back and confirm
 * commands. The navigation command pops this popup and runs a presenter forward. The presenter is
 * created from a factory on first use only. The command then finishes this popup's run, keeping
 * UILivre false until it is done.
 */
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Domain.Application.Messaging;


namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp
{
    public class EnderecoDaEletronicaCorteDasSecoesPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>> fabricaInerciaDoCorteDasSecoes;
        /// <summary>
        /// Unset until the command first runs, then reused for every later run.
        /// </summary>
        private PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void> inerciaDoCorteDasSecoes;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoInerciaDoCorteDasSecoes;

        public EnderecoDaEletronicaCorteDasSecoesPopUpViewModel(Domain.Application.Messaging.Bus bus,
                                                                MessageDialog messageDialog,
                                                                NavigationController navigationController,
                                                                Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>> fabricaInerciaDoCorteDasSecoes) : base(bus, messageDialog, navigationController)
        {

            this.fabricaInerciaDoCorteDasSecoes = fabricaInerciaDoCorteDasSecoes;

            comandoBtnVoltar = new SynchronizedCommand(TaskVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoInerciaDoCorteDasSecoes = new SynchronizedCommand(TaskInerciaDoCorteDasSecoes);

        }

        public override ICommand BtnVoltar => comandoBtnVoltar;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand InerciaDoCorteDasSecoes => comandoInerciaDoCorteDasSecoes;

        /// <summary>
        /// The pop comes before RunAsync, so this popup is off the stack when the next screen runs.
        /// Finish waits for RunAsync's task, so the popup ends only after that run returns. If any
        /// awaited step throws, UILivre remains false until the next OnRunStarting.
        /// </summary>
        private async Task TaskInerciaDoCorteDasSecoes()
        {
            this.UILivre = false;
            await NavigationController.PopAsync().ConfigureAwait(true);

            // Creates the presenter only on the first use of this command.
            if (inerciaDoCorteDasSecoes == null)
            {
                inerciaDoCorteDasSecoes = fabricaInerciaDoCorteDasSecoes.Create();
            }

            await NavigationController.RunAsync(inerciaDoCorteDasSecoes, NavigationAction.Forward).ConfigureAwait(true);
            await Finish(Void.Value).ConfigureAwait(true);
            this.UILivre = true;
        }

        /// <summary>
        /// async void keeps the override's signature; exceptions surface on the synchronization
        /// context. The back command runs TaskVoltar itself, so it awaits the pop and finish.
        /// </summary>
        public override async void TaskBtnVoltar() => await TaskVoltar().WithSync();

        /// <summary>
        /// Back pops this popup and finishes its run; no other screen is opened.
        /// </summary>
        private async Task TaskVoltar()
        {
            this.UILivre = false;
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
            this.UILivre = true;
        }

        /// <summary>
        /// Returns an already completed task with UILivre true; it does not pop or finish this
        /// popup.
        /// </summary>
        public Task TaskBtnConfirmar()
        {
            this.UILivre = false;


            this.UILivre = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sets UILivre to true on every run before delegating to the base start logic.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            this.UILivre = true;
            return base.OnRunStarting(input);
        }


    }
}
