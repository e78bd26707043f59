/*
 * Screen model for a spraying tank node that exposes the SprayerViewModel it receives to its
 * bindings. The base checks and stores the bus, dialog and navigation controller, and this class
 * adds no run logic.
 */
using System.Threading.Tasks;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;

namespace Solribex.Aplicacao.Irrigacao.Irrigation.Core.ViewModel.ComponenteIrrigacao
{
    public class NodoTanquePulverizacaoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        public NodoTanquePulverizacaoViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            this.SprayerViewModel = sprayerViewModel;
        }

        public SprayerViewModel SprayerViewModel { get; }

        /// <summary>
        /// Both hooks return an already completed task, so a run needs no setup or teardown here.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
    }
}
