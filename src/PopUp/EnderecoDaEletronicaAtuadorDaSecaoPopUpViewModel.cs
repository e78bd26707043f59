/*
 * Shows a popup with two follow-on screens, each opened by its own command, plus back and confirm
 * commands. Each navigation command sets UILivre to false and pops this popup. It then builds its
 * target presenter from a factory if none is stored yet and runs that presenter forward. Finally
 * it finishes this popup's run with Void.Value and sets UILivre to true again. The two stored
 * presenters are the only state kept between runs, so using a command again reruns the same
 * presenter instance.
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
    public class EnderecoDaEletronicaAtuadorDaSecaoPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        /// <summary>
        /// The factories are only called while the matching presenter field is still null, so each
        /// normally runs once per popup instance.
        /// </summary>
        private readonly Factory<PresenterBase<InerciaDoCorteDeSecaoAtuadorViewModel, Void, Void>> fabricaInerciaDoCorteDeSecaoAtuador;
        private readonly Factory<PresenterBase<ConfiguracaoDeEnderecoAtuadorViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoAtuador;
        /// <summary>
        /// Presenter fields start unset and are filled on first use by their command, then reused
        /// by every later use.
        /// </summary>
        private PresenterBase<InerciaDoCorteDeSecaoAtuadorViewModel, Void, Void> inerciaDoCorteDeSecaoAtuador;
        private PresenterBase<ConfiguracaoDeEnderecoAtuadorViewModel, Void, Void> configuracaoDeEnderecoAtuador;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoInerciaDoCorteDeSecaoAtuador;
        private readonly SynchronizedCommand comandoConfiguracaoDeEnderecoAtuador;

        public EnderecoDaEletronicaAtuadorDaSecaoPopUpViewModel(Domain.Application.Messaging.Bus bus,
                                                                MessageDialog messageDialog,
                                                                NavigationController navigationController,
                                                                PresenterBase<InerciaDoCorteDeSecaoAtuadorViewModel, Void, Void> inerciaDoCorteDeSecaoAtuador,
                                                                PresenterBase<ConfiguracaoDeEnderecoAtuadorViewModel, Void, Void> configuracaoDeEnderecoAtuador,
                                                                Factory<PresenterBase<InerciaDoCorteDeSecaoAtuadorViewModel, Void, Void>> fabricaInerciaDoCorteDeSecaoAtuador,
                                                                Factory<PresenterBase<ConfiguracaoDeEnderecoAtuadorViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoAtuador) : base(bus, messageDialog, navigationController)
        {

            this.fabricaInerciaDoCorteDeSecaoAtuador = fabricaInerciaDoCorteDeSecaoAtuador;
            this.fabricaConfiguracaoDeEnderecoAtuador = fabricaConfiguracaoDeEnderecoAtuador;

            comandoBtnVoltar = new SynchronizedCommand(TaskVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoInerciaDoCorteDeSecaoAtuador = new SynchronizedCommand(TaskInerciaDoCorteDeSecaoAtuador);
            comandoConfiguracaoDeEnderecoAtuador = new SynchronizedCommand(TaskConfiguracaoDeEnderecoAtuador);

        }

        public override ICommand BtnVoltar => comandoBtnVoltar;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand InerciaDoCorteDeSecaoAtuador => comandoInerciaDoCorteDeSecaoAtuador;
        public ICommand ConfiguracaoDeEnderecoAtuador => comandoConfiguracaoDeEnderecoAtuador;

        /// <summary>
        /// The steps run in a fixed order: pop, create if needed, run forward, finish. The pop
        /// happens before RunAsync, so this popup is off the stack before the chosen screen runs.
        /// Finish only happens after RunAsync's task completes. If any awaited step throws, UILivre
        /// stays false until OnRunStarting resets it.
        /// </summary>
        private async Task TaskConfiguracaoDeEnderecoAtuador()
        {
            this.UILivre = false;
            await NavigationController.PopAsync().ConfigureAwait(true);

            // Reached only on the first use of this command; later uses run the same presenter
            // instance again.
            if (configuracaoDeEnderecoAtuador == null)
            {
                configuracaoDeEnderecoAtuador = fabricaConfiguracaoDeEnderecoAtuador.Create();
            }

            await NavigationController.RunAsync(configuracaoDeEnderecoAtuador, NavigationAction.Forward).ConfigureAwait(true);
            // Ends this popup's own run with no result, after the chosen screen's run has been
            // awaited.
            await Finish(Void.Value).ConfigureAwait(true);
            this.UILivre = true;
        }

        /// <summary>
        /// Same sequence as TaskConfiguracaoDeEnderecoAtuador, using the other presenter field and
        /// factory.
        /// </summary>
        private async Task TaskInerciaDoCorteDeSecaoAtuador()
        {
            this.UILivre = false;
            await NavigationController.PopAsync().ConfigureAwait(true);

            if (inerciaDoCorteDeSecaoAtuador == null)
            {
                inerciaDoCorteDeSecaoAtuador = fabricaInerciaDoCorteDeSecaoAtuador.Create();
            }

            await NavigationController.RunAsync(inerciaDoCorteDeSecaoAtuador, NavigationAction.Forward).ConfigureAwait(true);
            await Finish(Void.Value).ConfigureAwait(true);
            this.UILivre = true;
        }

        /// <summary>
        /// async void: an exception here escapes to the synchronization context instead of the
        /// caller. The back command runs TaskVoltar itself, so it awaits the pop and finish.
        /// </summary>
        public override async void TaskBtnVoltar() => await TaskVoltar().WithSync();

        private async Task TaskVoltar()
        {
            // Back pops this popup and finishes its run without opening any other screen.
            this.UILivre = false;
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
            this.UILivre = true;
        }

        /// <summary>
        /// Completes at once with UILivre back to true; it neither pops nor finishes this popup.
        /// </summary>
        public Task TaskBtnConfirmar()
        {
            this.UILivre = false;


            this.UILivre = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs on every start of the popup before the base logic, so UILivre begins true whatever
        /// a previous run left.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            this.UILivre = true;
            return base.OnRunStarting(input);
        }


    }
}
