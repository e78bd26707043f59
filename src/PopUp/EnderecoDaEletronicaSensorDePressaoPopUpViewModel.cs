/*
 * Shows a popup that offers three follow-on screens, including another popup, each opened by its
 * own command, plus back and confirm commands. Every navigation command sets UILivre to false and
 * pops this popup. It then creates the target presenter from its factory when the stored field is
 * null and runs that presenter forward. Once that run's task completes, it finishes this popup
 * with Void.Value and sets UILivre to true. The three presenter fields are kept between runs, so
 * repeating a command reruns the same instance. OnRunStarting resets UILivre to true at the start
 * of every run.
 */
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp.Avisos;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Domain.Application.Messaging;


namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp
{
    public class EnderecoDaEletronicaSensorDePressaoPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        /// <summary>
        /// The factories are only called while the matching presenter field below is null, so each
        /// is normally used once per popup instance.
        /// </summary>
        private readonly Factory<PresenterBase<ConfiguracaoEnderecoSensorDePressaoViewModel, Void, Void>> fabricaConfiguracaoEnderecoSensorDePressao;
        private readonly Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>> fabricaConfiguracaoSensorPressao;
        private readonly Factory<PresenterBase<AvisoZerarSensorPressaoPopUpViewModel, Void, Void>> fabricaAvisoZerarSensorPressaoPopUp;
        /// <summary>
        /// These start unset and are filled lazily by their commands, then reused.
        /// </summary>
        private PresenterBase<ConfiguracaoEnderecoSensorDePressaoViewModel, Void, Void> configuracaoEnderecoSensorDePressao;
        private PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void> configuracaoSensorPressao;
        private PresenterBase<AvisoZerarSensorPressaoPopUpViewModel, Void, Void> avisoZerarSensorPressaoPopUp;
        /// <summary>
        /// Each command wraps one private Task method; BtnVoltar wraps TaskVoltar, while
        /// TaskBtnConfirmar backs the confirm button.
        /// </summary>
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoConfiguracaoEnderecoSensorDePressao;
        private readonly SynchronizedCommand comandoConfiguracaoSensorPressao;
        private readonly SynchronizedCommand comandoAvisoZerarSensorPressaoPopUp;

        public EnderecoDaEletronicaSensorDePressaoPopUpViewModel(Domain.Application.Messaging.Bus bus,
                                                                 MessageDialog messageDialog,
                                                                 NavigationController navigationController,
                                                                 Factory<PresenterBase<ConfiguracaoEnderecoSensorDePressaoViewModel, Void, Void>> fabricaConfiguracaoEnderecoSensorDePressao, 
                                                                 Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>> fabricaConfiguracaoSensorPressao,
                                                                 Factory<PresenterBase<AvisoZerarSensorPressaoPopUpViewModel, Void, Void>> fabricaAvisoZerarSensorPressaoPopUp) : base(bus, messageDialog, navigationController)
        {

            this.fabricaConfiguracaoEnderecoSensorDePressao = fabricaConfiguracaoEnderecoSensorDePressao;
            this.fabricaConfiguracaoSensorPressao = fabricaConfiguracaoSensorPressao;
            this.fabricaAvisoZerarSensorPressaoPopUp = fabricaAvisoZerarSensorPressaoPopUp;

            comandoBtnVoltar = new SynchronizedCommand(TaskVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoConfiguracaoEnderecoSensorDePressao = new SynchronizedCommand(TaskConfiguracaoEnderecoSensorDePressao);
            comandoConfiguracaoSensorPressao = new SynchronizedCommand(TaskConfiguracaoSensorPressao);
            comandoAvisoZerarSensorPressaoPopUp = new SynchronizedCommand(TaskAvisoZerarSensorPressaoPopUp);

        }

        public override ICommand BtnVoltar => comandoBtnVoltar;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand ConfiguracaoEnderecoSensorDePressao => comandoConfiguracaoEnderecoSensorDePressao;
        public ICommand ConfiguracaoSensorPressao => comandoConfiguracaoSensorPressao;
        public ICommand AvisoZerarSensorPressaoPopUp => comandoAvisoZerarSensorPressaoPopUp;

        /// <summary>
        /// The sequence is pop, lazy create, run forward, then finish. Popping first means this
        /// popup is no longer on the stack when the next screen runs. Finish waits for RunAsync's
        /// task, so this popup ends only after that run returns. An exception from any awaited step
        /// leaves UILivre false.
        /// </summary>
        private async Task TaskConfiguracaoSensorPressao()
        {
            this.UILivre = false;
            await NavigationController.PopAsync().ConfigureAwait(true);

            // Reached only on the first use of this command; later uses rerun the stored
            // presenter.
            if (configuracaoSensorPressao == null)
            {
                configuracaoSensorPressao = fabricaConfiguracaoSensorPressao.Create();
            }

            await NavigationController.RunAsync(configuracaoSensorPressao, NavigationAction.Forward).ConfigureAwait(true);
            await Finish(Void.Value).ConfigureAwait(true);
            this.UILivre = true;
        }

        /// <summary>
        /// Same sequence as TaskConfiguracaoSensorPressao, with the address presenter field and its
        /// factory.
        /// </summary>
        private async Task TaskConfiguracaoEnderecoSensorDePressao()
        {
            this.UILivre = false;
            await NavigationController.PopAsync().ConfigureAwait(true);

            if (configuracaoEnderecoSensorDePressao == null)
            {
                configuracaoEnderecoSensorDePressao = fabricaConfiguracaoEnderecoSensorDePressao.Create();
            }

            await NavigationController.RunAsync(configuracaoEnderecoSensorDePressao, NavigationAction.Forward).ConfigureAwait(true);
            await Finish(Void.Value).ConfigureAwait(true);
            this.UILivre = true;
        }

        /// <summary>
        /// Same sequence, but the target run forward is another popup presenter. This popup is
        /// popped and finished around that run just as for the other targets.
        /// </summary>
        private async Task TaskAvisoZerarSensorPressaoPopUp()
        {
            this.UILivre = false;
            await NavigationController.PopAsync().ConfigureAwait(true);

            // Created only once; later uses show the same popup presenter instance again.
            if (avisoZerarSensorPressaoPopUp == null)
            {
                avisoZerarSensorPressaoPopUp = fabricaAvisoZerarSensorPressaoPopUp.Create();
            }

            await NavigationController.RunAsync(avisoZerarSensorPressaoPopUp, NavigationAction.Forward).ConfigureAwait(true);
            await Finish(Void.Value).ConfigureAwait(true);
            this.UILivre = true;
        }

        /// <summary>
        /// async void handler; its caller does not see failures in TaskVoltar. The back command
        /// runs TaskVoltar itself, so it awaits the pop and finish.
        /// </summary>
        public override async void TaskBtnVoltar() => await TaskVoltar().WithSync();

        /// <summary>
        /// Back pops this popup and finishes its run without opening any of the three targets.
        /// </summary>
        private async Task TaskVoltar()
        {
            this.UILivre = false;
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();
            this.UILivre = true;
        }

        /// <summary>
        /// Completes synchronously with UILivre true; it neither pops nor finishes this popup.
        /// </summary>
        public Task TaskBtnConfirmar()
        {
            this.UILivre = false;


            this.UILivre = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs before the base start logic on each showing, so UILivre is true at the start even
        /// if an earlier run left it false.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            this.UILivre = true;
            return base.OnRunStarting(input);
        }


    }
}
