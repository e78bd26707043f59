/*
 * Shows a pulse value handed in as a nullable int, exposes it through
 * NovoValordePulsosDoFluxometro, and returns no value. OnRunStarting copies the input into the
 * property. Back pops one page and then calls Finish, while confirm pops to the navigation root
 * and then calls Finish, so the two exits differ only in how far navigation unwinds.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp.Avisos
{
    public class AvisoNovoValorDePulsosDoFluxometroPopUpViewModel : ModeloApresentacao<int?, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        /// <summary>
        /// Backing field for NovoValordePulsosDoFluxometro; it is written only through the
        /// property, so the change notification fires.
        /// </summary>
        private int novoValordePulsosDoFluxometro;

        public AvisoNovoValorDePulsosDoFluxometroPopUpViewModel(Bus bus, MessageDialog messageDialog,
            NavigationController navigationController)
            : base(bus, messageDialog, navigationController)
        {
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskVoltar);
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
        }

        public int NovoValordePulsosDoFluxometro
        {
            get =>novoValordePulsosDoFluxometro;
            set
            {
                // Equal values return early, so setting 250 twice raises the change notification
                // only once.
                if (novoValordePulsosDoFluxometro == value) return;
                novoValordePulsosDoFluxometro = value;
                OnPropertyChanged();
            }
        }

        public override ICommand BtnVoltar => comandoBtnVoltar;

        public override ICommand BtnConfirmar => comandoBtnConfirmar;


        protected override Task OnRunStarting(int? input)
        {
            // A null input maps to 0; for example, a run started with null shows 0, and one
            // started with 250 shows 250.
            if (input.HasValue) 
            {
                NovoValordePulsosDoFluxometro = input.Value;
            }
            else
            {
                NovoValordePulsosDoFluxometro = 0;
            }

            UILivre = true;
            return base.OnRunStarting(input);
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
            // PopToRootAsync unwinds every page above the root, not just this popup, before Finish
            // runs.
            await NavigationController.PopToRootAsync().WithSync();

            await Finish(Void.Value).WithSync();
            UILivre = true;
        }
    }
}
