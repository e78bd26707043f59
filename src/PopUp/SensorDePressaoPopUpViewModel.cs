/*
 * Runs the SensorDePressao popup, whose two action buttons each lead to another presenter: the
 * ConfiguracaoSensorPressao screen and the AvisoSensorDePressao popup. Both action paths work the
 * same way. Each marks its own button state as pressed, pops the navigation stack, and runs a
 * target presenter that is built once per popup instance and cached. It then ends this popup with
 * Finish(Void.Value) and resets its state. The back path only pops and finishes. UILivre is false
 * while any path runs, and OnRunStarting sets it true at every run start.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp.Avisos;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp
{
    public class SensorDePressaoPopUpViewModel : ModeloApresentacao<Void, Void>
    {
        /// <summary>
        /// Called only on the first configure press; later presses reuse the cached
        /// configuracaoSensorPressaoViewModel.
        /// </summary>
        private readonly Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>>
            fabricaConfiguracaoSensorPressaoViewModel;

        /// <summary>
        /// Called only on the first zero-warning press; its result is kept in
        /// avisoSensorDePressaoPopUpViewModel.
        /// </summary>
        private readonly Factory<PresenterBase<AvisoSensorDePressaoPopUpViewModel, Void, Void>>
            fabricaAvisoSensorDePressaoPopUpViewModel;


        /// <summary>
        /// Null until the first configure press, then reused; each cached presenter belongs to one
        /// button path only.
        /// </summary>
        private PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void> configuracaoSensorPressaoViewModel;


        /// <summary>
        /// Null until the first zero-warning press, then the same instance runs on every later
        /// press.
        /// </summary>
        private PresenterBase<AvisoSensorDePressaoPopUpViewModel, Void, Void> avisoSensorDePressaoPopUpViewModel;

        private readonly SynchronizedCommand comandoBtnConfigurarSensorDePressao;
        private readonly SynchronizedCommand comandoBtnAvisoZerarSensorDePressao;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;

        /// <summary>
        /// Each action button has its own state field, so pressing one path never changes the
        /// other's state.
        /// </summary>
        private EstadosDoBotao estadoZerar;
        private EstadosDoBotao estadoConfigurar;

        public SensorDePressaoPopUpViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
            Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>> fabricaConfiguracaoSensorPressaoViewModel, 
            Factory<PresenterBase<AvisoSensorDePressaoPopUpViewModel, Void, Void>>
                fabricaAvisoSensorDePressaoPopUpViewModel)
            : base(bus, messageDialog, navigationController)
        {
            this.fabricaConfiguracaoSensorPressaoViewModel = fabricaConfiguracaoSensorPressaoViewModel;
            this.fabricaAvisoSensorDePressaoPopUpViewModel = fabricaAvisoSensorDePressaoPopUpViewModel;
            comandoBtnVoltar = new SynchronizedCommand(TaskVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnConfigurarSensorDePressao = new SynchronizedCommand(TaskBtnConfigurarSensorDePressao);
            comandoBtnAvisoZerarSensorDePressao = new SynchronizedCommand(TaskBtnAvisoZerarSensorDePressao);
        }

        #region Botoes

        public override ICommand BtnVoltar => comandoBtnVoltar;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnConfigurarSensorDePressao => comandoBtnConfigurarSensorDePressao;
        public ICommand BtnAvisoZerarSensorDePressao => comandoBtnAvisoZerarSensorDePressao;

        #endregion

        #region Estados

        public EstadosDoBotao EstadoZerar
        {
            get => estadoZerar;
            set
            {
                // Equal values return early; for example, setting Normal when the state is already
                // Normal raises no PropertyChanged.
                if (estadoZerar == value)
                    return;

                estadoZerar = value;
                OnPropertyChanged(nameof(EstadoZerar));
            }
        }

        public EstadosDoBotao EstadoConfigurar
        {
            get => estadoConfigurar;
            set
            {
                // Same guard as EstadoZerar: a notification fires only on a real change.
                if (estadoConfigurar == value)
                    return;

                estadoConfigurar = value;
                OnPropertyChanged(nameof(EstadoConfigurar));
            }
        }

        #endregion

        #region Eventos

        public async Task TaskBtnConfigurarSensorDePressao()
        {
            UILivre = false;
            EstadoConfigurar = EstadosDoBotao.Pressionado;
            // ConfigureAwait(true) keeps the following state and UILivre updates on the captured
            // context. The pop completes before the configuration presenter is created or run.
            await NavigationController.PopAsync().ConfigureAwait(true);

            configuracaoSensorPressaoViewModel ??= fabricaConfiguracaoSensorPressaoViewModel.Create();

            await NavigationController.RunAsync(configuracaoSensorPressaoViewModel).ConfigureAwait(true);
            // Reached only after RunAsync's task completes. If an earlier await throws,
            // EstadoConfigurar stays Pressionado and UILivre stays false.
            await Finish(Void.Value).ConfigureAwait(true);
            EstadoConfigurar = EstadosDoBotao.Normal;
            UILivre = true;
        }

        public async Task TaskBtnAvisoZerarSensorDePressao()
        {
            UILivre = false;
            EstadoZerar = EstadosDoBotao.Pressionado;
            await NavigationController.PopAsync().ConfigureAwait(true);

            // Built lazily after the pop, so on the first press no presenter exists until this
            // popup has already been popped.
            avisoSensorDePressaoPopUpViewModel ??= fabricaAvisoSensorDePressaoPopUpViewModel.Create();

            await NavigationController.RunAsync(avisoSensorDePressaoPopUpViewModel).ConfigureAwait(true);
            // Finish comes after RunAsync's task completes; an exception before this line leaves
            // EstadoZerar pressed and UILivre false.
            await Finish(Void.Value).ConfigureAwait(true);
            EstadoZerar = EstadosDoBotao.Normal;
            UILivre = true;
        }

        #endregion

        public override async void TaskBtnVoltar()
        {
            // Same steps as the BtnVoltar command, which wraps TaskVoltar directly. Because this
            // method is async void, nothing can await it.
            await TaskVoltar().WithSync();
        }

        private async Task TaskVoltar()
        {
            UILivre = false;

            // Finish is awaited only after the pop completes, so this run ends after the stack
            // changes.
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();

            UILivre = true;
        }

        public Task TaskBtnConfirmar()
        {
            // The two assignments run back to back with no await, and the task is already
            // complete, so confirm returns at once.
            UILivre = false;

            UILivre = true;

            return Task.CompletedTask;
        }

        protected override Task OnRunStarting(Void input)
        {
            // Set before the base call so each run starts with UILivre true even if an earlier
            // path threw and left it false.
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
