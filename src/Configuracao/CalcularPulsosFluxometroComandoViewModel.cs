/*
 * Holds the inputs of a flowmeter pulse screen: a picker list of collection times from 0 to 59,
 * the selected time, a read-only volume per nozzle and a new pulse value. Each settable property
 * raises a property change only when its setter stores a different value. Both buttons are
 * SynchronizedCommand wrappers around private tasks that pop this view model from the navigation
 * controller. No member of this class computes a pulse count, and the start and finish hooks
 * complete at once.
 */
#region Imports

using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

#endregion

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    public class CalcularPulsosFluxometroComandoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;

        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private double volumeColetadoPorBico;
        private int tempoUtilizadoColeta;
        /// <summary>
        /// Backing field for the picker list; the constructor fills it once and nothing here clears
        /// it.
        /// </summary>
        private ObservableCollection<int> listaDeTempoUtilizadoColeta;
        private int numeroDePulsosDoFluxometroLocal;

        public CalcularPulsosFluxometroComandoViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter,
            SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter;
            SprayerViewModel = sprayerViewModel;
            this.volumeColetadoPorBico = 0;
            // The call goes through the setter, but the field already defaults to 0, so the guard
            // returns early and no change is raised.
            NovoValorDePulsosDoFluxometro = 0;
            ListaDeTempoUtilizadoColeta = new ObservableCollection<int>();
            // Each command wraps one private task method, so a view bound to BtnConfirmar or
            // BtnVoltar runs that method through the command rather than calling it directly.
            this.comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.Skip, true);
            this.comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Skip, true);

            // Adds 60 entries, 0 through 59; the bound is exclusive, so 60 itself is never
            // offered.
            for (var i = 0; i < 60; i++)
            {
                this.ListaDeTempoUtilizadoColeta.Add(i);
            }
            // Sets the field directly, so no change is raised; 0 is the first list entry, so the
            // starting selection matches an item.
            tempoUtilizadoColeta = 0;
        }

        public ObservableCollection<int> ListaDeTempoUtilizadoColeta
        {
            get => listaDeTempoUtilizadoColeta;
            set
            {
                // ObservableCollection does not override Equals, so this compares references:
                // assigning the same instance raises nothing, but a new collection with identical
                // contents still raises a change.
                if (Equals(this.ListaDeTempoUtilizadoColeta, value)) return;
                listaDeTempoUtilizadoColeta = value;
                OnPropertyChanged("ListaDeTempoUtilizadoColeta");
            }
        }
        public int TempoUtilizadoColeta
        {
            get => tempoUtilizadoColeta; 
            set
            {
                // Re-selecting the time already chosen returns here without raising a change.
                if (tempoUtilizadoColeta == value) return;
                tempoUtilizadoColeta = value;
                OnPropertyChanged("TempoUtilizadoColeta");
            }
        }

        /// <summary>
        /// Read-only and only ever zero in this class; no setter raises a change for it.
        /// </summary>
        public double VolumeColetadoPorBico => volumeColetadoPorBico;

        /// <summary>
        /// The public name differs from its backing field numeroDePulsosDoFluxometroLocal; bindings
        /// must use the property name, which is also the name passed to OnPropertyChanged.
        /// </summary>
        public int NovoValorDePulsosDoFluxometro
        {
            get => numeroDePulsosDoFluxometroLocal; 
            set
            {
                if (numeroDePulsosDoFluxometroLocal == value) return;
                numeroDePulsosDoFluxometroLocal = value;
                OnPropertyChanged("NovoValorDePulsosDoFluxometro");
            }
        }
        public SprayerViewModel SprayerViewModel { get; }

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;
        public ICommand BtnVoltar => this.comandoBtnVoltar;


        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Confirm and back do the same thing here: each pops this view model and awaits the
        /// PopAsync task after WithSync is applied.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        /// <summary>
        /// Nothing needs releasing when the run ends, so an already completed task is returned.
        /// </summary>
        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
    }
}
