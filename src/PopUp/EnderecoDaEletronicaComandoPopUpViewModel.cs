/*
 * Shows a popup that offers three follow-on screens, each opened by its own command, plus back and
 * confirm commands. Each navigation command sets UILivre to false and pops this popup off the
 * navigation stack. It then creates the target presenter from its factory if that presenter's
 * field is still null, and runs it forward. After that it finishes this popup with Void.Value and
 * sets UILivre to true again. The three presenter fields persist across runs, so repeated use of a
 * command reruns the same instance. OnRunStarting makes every run begin with UILivre true.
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
    public class EnderecoDaEletronicaComandoPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        /// <summary>
        /// Each factory is consulted only while its matching presenter field is null.
        /// </summary>
        private readonly Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeControle;
        private readonly Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComando;
        private readonly Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComando;
        /// <summary>
        /// These fields are set by no constructor, so each stays null until its command first runs;
        /// after that the created presenter is kept and reused.
        /// </summary>
        private PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void> configuracaoAvancadaDeControle;
        private PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void> configuracaoDeEnderecoDoComando;
        private PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void> pulsosFluxometroDoComando;
        /// <summary>
        /// Each SynchronizedCommand wraps one Task method and is exposed through a matching
        /// ICommand property.
        /// </summary>
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoConfiguracaoAvancadaDeControle;
        private readonly SynchronizedCommand comandoConfiguracaoDeEnderecoDoComando;
        private readonly SynchronizedCommand comandoPulsosFluxometroDoComando;

        public EnderecoDaEletronicaComandoPopUpViewModel(Bus bus,
                                                         MessageDialog messageDialog,
                                                         NavigationController navigationController,
                                                         Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeControle,
                                                         Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComando,
                                                         Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComando) : base(bus, messageDialog, navigationController)
        {

            this.fabricaConfiguracaoAvancadaDeControle = fabricaConfiguracaoAvancadaDeControle;
            this.fabricaConfiguracaoDeEnderecoDoComando = fabricaConfiguracaoDeEnderecoDoComando;
            this.fabricaPulsosFluxometroDoComando = fabricaPulsosFluxometroDoComando;

            comandoBtnVoltar = new SynchronizedCommand(TaskVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoConfiguracaoAvancadaDeControle = new SynchronizedCommand(TaskConfiguracaoAvancadaDeControle);
            comandoConfiguracaoDeEnderecoDoComando = new SynchronizedCommand(TaskConfiguracaoDeEnderecoDoComando);
            comandoPulsosFluxometroDoComando = new SynchronizedCommand(TaskPulsosFluxometroDoComando);

        }

        public override ICommand BtnVoltar => comandoBtnVoltar;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand ConfiguracaoAvancadaDeControle => comandoConfiguracaoAvancadaDeControle;
        public ICommand ConfiguracaoDeEnderecoDoComando => comandoConfiguracaoDeEnderecoDoComando;
        public ICommand PulsosFluxometroDoComando => comandoPulsosFluxometroDoComando;

        /// <summary>
        /// The order is pop, lazy create, run forward, finish, with UILivre false throughout.
        /// Finish waits for RunAsync's task to complete, so this popup ends only after the chosen
        /// screen's run returns. Being public, this can also be awaited directly, not only through
        /// the command. If any step throws, UILivre stays false.
        /// </summary>
        public async Task TaskConfiguracaoAvancadaDeControle()
        {
            this.UILivre = false;
            await NavigationController.PopAsync().WithSync();

            // Only true on the first use; later uses run the stored presenter again.
            if (configuracaoAvancadaDeControle == null)
            {
                configuracaoAvancadaDeControle = fabricaConfiguracaoAvancadaDeControle.Create();
            }

            await NavigationController.RunAsync(configuracaoAvancadaDeControle, NavigationAction.Forward).ConfigureAwait(true);
            await Finish(Void.Value).ConfigureAwait(true);
            this.UILivre = true;
        }

        /// <summary>
        /// Same sequence as TaskConfiguracaoAvancadaDeControle, using the second presenter field
        /// and its factory.
        /// </summary>
        public async Task TaskConfiguracaoDeEnderecoDoComando()
        {
            this.UILivre = false;
            await NavigationController.PopAsync().WithSync();

            if (configuracaoDeEnderecoDoComando == null)
            {
                configuracaoDeEnderecoDoComando = fabricaConfiguracaoDeEnderecoDoComando.Create();
            }

            await NavigationController.RunAsync(configuracaoDeEnderecoDoComando, NavigationAction.Forward).ConfigureAwait(true);
            await Finish(Void.Value).ConfigureAwait(true);
            this.UILivre = true;
        }

        /// <summary>
        /// Same sequence again for the third presenter and factory.
        /// </summary>
        public async Task TaskPulsosFluxometroDoComando()
        {

            this.UILivre = false;
            await NavigationController.PopAsync().WithSync();

            if (pulsosFluxometroDoComando == null)
            {
                pulsosFluxometroDoComando = fabricaPulsosFluxometroDoComando.Create();
            }

            await NavigationController.RunAsync(pulsosFluxometroDoComando, NavigationAction.Forward).ConfigureAwait(true);
            await Finish(Void.Value).ConfigureAwait(true);
            this.UILivre = true;

        }

        /// <summary>
        /// async void handler: faults are raised on the synchronization context. The back command
        /// runs TaskVoltar itself, so it awaits the pop and finish.
        /// </summary>
        public override async void TaskBtnVoltar() => await TaskVoltar().WithSync();

        /// <summary>
        /// Back pops this popup and finishes its run without running any other presenter.
        /// </summary>
        private async Task TaskVoltar()
        {
            this.UILivre = false;
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
            this.UILivre = true;
        }

        /// <summary>
        /// Completes synchronously and ends with UILivre true; it neither pops nor finishes this
        /// popup.
        /// </summary>
        public Task TaskBtnConfirmar()
        {
            this.UILivre = false;


            this.UILivre = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Resets UILivre to true before the base start logic on each run, so a flag left false by
        /// an earlier run does not carry over.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            this.UILivre = true;
            return base.OnRunStarting(input);
        }


    }
}
