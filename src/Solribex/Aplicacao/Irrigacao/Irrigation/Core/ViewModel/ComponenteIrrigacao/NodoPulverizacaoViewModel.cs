/*
 * Screen model for a spraying node that exposes the SprayerViewModel passed in, for bindings to
 * reach. Its run hooks do no work, and the bus, dialog and navigation controller are checked and
 * kept by the base.
 */
using System.Threading.Tasks;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;

namespace Solribex.Aplicacao.Irrigacao.Irrigation.Core.ViewModel.ComponenteIrrigacao
{
    public class NodoPulverizacaoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        public NodoPulverizacaoViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            this.SprayerViewModel = sprayerViewModel;
        }

        public SprayerViewModel SprayerViewModel { get; }

        /// <summary>
        /// Both hooks return an already completed task, so starting or finishing a run adds no
        /// extra steps.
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
