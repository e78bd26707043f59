/*
 * Runs the Rover popup with back and confirm commands, each a SynchronizedCommand over a Task
 * method. Back pops the navigation stack and then calls Finish(Void.Value), which ends this
 * presenter's run. UILivre is cleared while those two steps run and set again once they complete.
 * Confirm finishes at once, and OnRunStarting sets UILivre at the start of each run.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp
{
    public class RoverPopUpViewModel: ModeloApresentacao<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private EstadosDoBotao estadoInformacao;

        public RoverPopUpViewModel(Bus bus, MessageDialog messageDialog, 
            NavigationController navigationController)
            : base(bus, messageDialog, navigationController)
        {
            comandoBtnVoltar =
                new SynchronizedCommand(TaskVoltar);
            comandoBtnConfirmar =
                new SynchronizedCommand(TaskBtnConfirmar);
        }

        #region Estados

        public EstadosDoBotao EstadoInformacao
        {
            get => estadoInformacao;
            set
            {
                // An unchanged value returns here, so PropertyChanged is raised only when the
                // state really changes.
                if (estadoInformacao == value)
                    return;

                estadoInformacao = value;
                OnPropertyChanged(nameof(EstadoInformacao));
            }
        }

        #endregion

        #region ICommand

        public override ICommand BtnVoltar => comandoBtnVoltar;

        public override ICommand BtnConfirmar => comandoBtnConfirmar;

        public ICommand BtnItem1 { get; }
        public ICommand BtnItem2 { get; }
        public ICommand BtnItem3 { get; }
        public ICommand BtnItem4 { get; }
        public ICommand BtnItem5 { get; }
        public ICommand BtnItem6 { get; }

        #endregion

        #region Eventos

        /// <summary>
        /// Same path as the BtnVoltar command, which calls TaskVoltar itself. Callers cannot await
        /// this async void method.
        /// </summary>
        public override async void TaskBtnVoltar()
        {
            await TaskVoltar().WithSync();
        }

        private async Task TaskVoltar()
        {
            UILivre = false;

            // Finish runs only after the pop completes. If either step throws, the final
            // assignment is skipped and UILivre stays false.
            await NavigationController.PopAsync().WithSync();
            await Finish(Void.Value).WithSync();

            UILivre = true;
        }

        public Task TaskBtnConfirmar()
        {
            // No await lies between these assignments, and Task.CompletedTask is returned, so the
            // command completes synchronously.
            UILivre = false;

            UILivre = true;

            return Task.CompletedTask;
        }

        #endregion

        protected override Task OnRunStarting(Void input)
        {
            // Set ahead of the base call so a new run starts with UILivre true even after a run
            // that ended with it false.
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
