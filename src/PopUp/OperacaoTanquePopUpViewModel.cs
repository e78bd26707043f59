/*
 * Runs the OperacaoTanque popup. One button opens the EncherTanque presenter and the others close
 * or confirm. Pressing the fill button marks EstadoEncher as pressed, pops the navigation stack,
 * runs a presenter that is built once and then cached, and ends this popup with
 * Finish(Void.Value). The back path only pops the stack and finishes. UILivre is false while
 * either path runs, and OnRunStarting makes it true at each run start.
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

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp
{
    public class OperacaoTanquePopUpViewModel : ModeloApresentacao<Void, Void>
    {
        private readonly Factory<PresenterBase<EncherTanqueViewModel, Void, Void>>
            fabricaEncherTanqueViewModel;

        /// <summary>
        /// Null until the first fill press; the factory's result is then reused for every later
        /// press.
        /// </summary>
        private PresenterBase<EncherTanqueViewModel, Void, Void> encherTanqueViewModel;

        private readonly SynchronizedCommand comandoBtnEncherTanque;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private EstadosDoBotao estadoEncher;

        public OperacaoTanquePopUpViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
            Factory<PresenterBase<EncherTanqueViewModel, Void, Void>>
                fabricaEncherTanqueViewModel)
            : base(bus, messageDialog, navigationController)
        {
            this.fabricaEncherTanqueViewModel = fabricaEncherTanqueViewModel;
            comandoBtnEncherTanque = new SynchronizedCommand(TaskBtnEncherTanque);
            comandoBtnVoltar = new SynchronizedCommand(TaskVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
        }

        #region Botoes

        public ICommand BtnEncherTanque => comandoBtnEncherTanque;
        public override ICommand BtnVoltar => comandoBtnVoltar;
        public override ICommand BtnConfirmar => comandoBtnConfirmar;

        #endregion

        #region Estados

        public EstadosDoBotao EstadoEncher
        {
            get => estadoEncher;
            set
            {
                // Equal values return early, so no PropertyChanged is raised; a change from Normal
                // to Pressionado notifies once.
                if (estadoEncher == value)
                    return;

                estadoEncher = value;
                OnPropertyChanged(nameof(EstadoEncher));
            }
        }

        #endregion

        #region Eventos

        public async Task TaskBtnEncherTanque()
        {
            UILivre = false;
            EstadoEncher = EstadosDoBotao.Pressionado;
            // ConfigureAwait(true) keeps the continuations, and the state and UILivre updates
            // after them, on the captured context. The pop completes before RunAsync starts the
            // fill presenter.
            await NavigationController.PopAsync().ConfigureAwait(true);

            encherTanqueViewModel ??= fabricaEncherTanqueViewModel.Create();

            await NavigationController.RunAsync(encherTanqueViewModel).ConfigureAwait(true);
            // Runs only after RunAsync's task completes. An exception from any earlier await skips
            // this line and the resets below, so UILivre stays false.
            await Finish(Void.Value).ConfigureAwait(true);
            EstadoEncher = EstadosDoBotao.Normal;
            UILivre = true;
        }      

        #endregion


        public override async void TaskBtnVoltar()
        {
            // Same steps as the BtnVoltar command, which calls TaskVoltar directly. As async void,
            // this method returns nothing a caller could await.
            await TaskVoltar().WithSync();
        }

        private async Task TaskVoltar()
        {
            UILivre = false;

            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();

            UILivre = true;
        }

        public Task TaskBtnConfirmar()
        {
            // Nothing runs between the two assignments, and the task is already complete, so the
            // confirm command returns immediately.
            UILivre = false;

            UILivre = true;

            return Task.CompletedTask;
        }

        protected override Task OnRunStarting(Void input)
        {
            // Done before the base call, so a new run starts with UILivre true whatever state the
            // previous run left.
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
