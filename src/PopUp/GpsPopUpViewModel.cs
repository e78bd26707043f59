/*
 * Runs a GPS popup whose buttons either open the GPS information presenter or close the popup.
 * Each button's SynchronizedCommand wraps one Task method. The information path pops the
 * navigation stack, runs a lazily built presenter, then calls Finish(Void.Value) to end this
 * popup's run. The back path pops the stack and calls Finish. UILivre is cleared while a path runs
 * and set again when it completes, and OnRunStarting sets it at the start of every run.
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
    public class GpsPopUpViewModel: ModeloApresentacao<Void, Void>
    {
        /// <summary>
        /// Called only on the first information press; the presenter it builds is kept in
        /// informacaoDoGpsViewModel.
        /// </summary>
        private readonly Factory<PresenterBase<InformacaoDoGpsViewModel, Void, Void>> fabricaInformacaoDoGpsViewModel;

        /// <summary>
        /// Null until the first information press; after that the same instance is reused on every
        /// later press and run of this popup.
        /// </summary>
        private PresenterBase<InformacaoDoGpsViewModel, Void, Void> informacaoDoGpsViewModel;

        private readonly SynchronizedCommand comandoBtnInformacaoDoGps;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private EstadosDoBotao estadoInformacao;

        public GpsPopUpViewModel(Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            Factory<PresenterBase<InformacaoDoGpsViewModel, Void, Void>> fabricaInformacaoDoGpsViewModel)
            : base(bus, messageDialog, navigationController)
        {
            this.fabricaInformacaoDoGpsViewModel = fabricaInformacaoDoGpsViewModel;

            comandoBtnInformacaoDoGps =
                new SynchronizedCommand(TaskBtnInformacaoDoGps);
            comandoBtnVoltar =
                new SynchronizedCommand(TaskVoltar);
            comandoBtnConfirmar =
                new SynchronizedCommand(TaskBtnConfirmar);
        }

        #region ICommand

        public override ICommand BtnVoltar => comandoBtnVoltar;

        public override ICommand BtnConfirmar => comandoBtnConfirmar;

        #endregion

        public ICommand BtnInformacaoDoGps => comandoBtnInformacaoDoGps;

        #region Estados

        public EstadosDoBotao EstadoInformacao
        {
            get => estadoInformacao;
            set
            {
                // Returns early on an equal value so PropertyChanged fires only on a real change;
                // setting Normal twice in a row notifies once.
                if (estadoInformacao == value)
                    return;

                estadoInformacao = value;
                OnPropertyChanged(nameof(EstadoInformacao));
            }
        }

        #endregion

        #region Eventos

        public async Task TaskBtnInformacaoDoGps()
        {
            UILivre = false;
            EstadoInformacao = EstadosDoBotao.Pressionado;
            // ConfigureAwait(true) resumes on the captured context, so the property setters after
            // each await raise their notifications there. The pop finishes before the information
            // presenter is created or run.
            await NavigationController.PopAsync().ConfigureAwait(true);

            informacaoDoGpsViewModel ??= fabricaInformacaoDoGpsViewModel.Create();

            await NavigationController.RunAsync(informacaoDoGpsViewModel).ConfigureAwait(true);
            // Reached only after RunAsync's task completes. If any earlier await throws, the lines
            // below don't run, so UILivre stays false and the state stays Pressionado.
            await Finish(Void.Value).ConfigureAwait(true);
            EstadoInformacao = EstadosDoBotao.Normal;
            UILivre = true;
        }

        public override async void TaskBtnVoltar()
        {
            // Runs the same sequence as the BtnVoltar command, which wraps TaskVoltar directly.
            // Because this method is async void, no caller can await it, and an exception surfaces
            // on the captured context instead of in a task.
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
            // The two assignments run back to back with no await between them, and the returned
            // task is already complete, so the command finishes at once.
            UILivre = false;

            UILivre = true;

            return Task.CompletedTask;
        }

        #endregion

        protected override  Task OnRunStarting(Void input)
        {
            // Set before the base call so every run starts with UILivre true, even if an earlier
            // run ended with it false.
            UILivre = true;
            return base.OnRunStarting(input);
        }
    }
}
