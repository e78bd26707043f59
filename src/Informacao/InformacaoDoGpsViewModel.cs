/*
 * Drives a GPS information screen for the device selected through
 * SeletorPulverizacaoTransistorVeiculoGuia. When a run starts, ObterStatusGps copies the satellite
 * count and PDop from the sensor status into bindable properties, then PopulateTargetData empties
 * the 50-slot position buffer and attaches OnStatusVehicleSelectedChanged to the selected device's
 * PropertyChanged. The getPositionData flag and that subscription are set together and cleared
 * together, either by the back command or by OnRunFinishing. bufferPosicoes, positionsToDrawList
 * and the flag are state shared with the rest of this partial class.
 */
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao {

    public partial class InformacaoDoGpsViewModel : ModeloApresentacaoBase<Void, Void> {
        private readonly SynchronizedCommand comandoVoltar;
        private readonly SynchronizationContext synchronizatonContext;
        /// <summary>
        /// True only between PopulateTargetData and either exit path, so it mirrors whether
        /// OnStatusVehicleSelectedChanged is currently attached.
        /// </summary>
        bool getPositionData;

        byte quantidadeSatelites;
        short precisaoHdop;
        /// <summary>
        /// Capacity is fixed at 50 positions; PopulateTargetData empties it at every run start, so
        /// each visit begins with no positions.
        /// </summary>
        readonly CircularBuffer<Position2D> bufferPosicoes = new CircularBuffer<Position2D>(50);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObservableCollection<Position2D> positionsToDrawList = new ObservableCollection<Position2D>();

        /// <summary>
        /// The synchronization context is kept for later use, and the back command is built here
        /// around TaskBtnVoltar.
        /// </summary>
        public InformacaoDoGpsViewModel(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizatonContext, NavigationController navigationController, SeletorPulverizacaoTransistorVeiculoGuia seletorPulverizacaoTransistorVeiculoGuia) : base(bus, messageDialog, navigationController) {
            this.SeletorPulverizacaoTransistorVeiculoGuia = seletorPulverizacaoTransistorVeiculoGuia;
            this.synchronizatonContext = synchronizatonContext;
            comandoVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.Sync, true);
        }

        public ObservableCollection<Position2D> PositionsToDrawList {
            get => positionsToDrawList;
            private set {
                // Assigning the same collection raises no PropertyChanged, so bindings are
                // refreshed only when a different collection is set.
                if (Equals(PositionsToDrawList, value)) return;
                positionsToDrawList = value;
                OnPropertyChanged();
            }
        }

        public ICommand BtnVoltar => comandoVoltar;

        public SeletorPulverizacaoTransistorVeiculoGuia SeletorPulverizacaoTransistorVeiculoGuia { get; }

        public byte QuantidadeSatelites {
            get => quantidadeSatelites;
            set {
                // The equality guard keeps repeated identical readings from raising
                // PropertyChanged again.
                if (quantidadeSatelites == value) return;
                quantidadeSatelites = value;
                OnPropertyChanged();
            }
        }

        public short PrecisaoHdop {
            get => precisaoHdop;
            set {
                if (precisaoHdop == value) return;
                precisaoHdop = value;
                OnPropertyChanged();
            }
        }

        public void ObterStatusGps() {
            // The status is read once per call; later changes reach the screen only if this is
            // called again.
            StatusSensorPosicao status = SeletorPulverizacaoTransistorVeiculoGuia.MonitorDispositivos.MonitorDispositivosTrabalhando.Selecionado.Status.StatusSensorPosicao;
            // A negative reading is skipped, so the previously shown count stays; for example a
            // value of -1 leaves QuantidadeSatelites unchanged.
            if (!(status.NumSatelites < 0)) {
                QuantidadeSatelites = status.NumSatelites;
            }
            // PDop is the value that fills PrecisaoHdop; a negative PDop is ignored in the same
            // way.
            if (!(status.PDop < 0)) {
                PrecisaoHdop = status.PDop;
            }
        }

        /// <summary>
        /// Clears old positions before subscribing, so a new session never mixes with data from the
        /// previous one. Calling this twice without going back still subscribes the handler once.
        /// </summary>
        public void PopulateTargetData() {
            bufferPosicoes.Clear();
            if (SeletorPulverizacaoTransistorVeiculoGuia != null) {
                // This subscription is removed in TaskBtnVoltar and whenever the run finishes, so
                // leaving the screen any other way detaches the handler too.
                SeletorPulverizacaoTransistorVeiculoGuia.MonitorDispositivos.MonitorDispositivosTrabalhando.Selecionado.PropertyChanged -= OnStatusVehicleSelectedChanged;
                SeletorPulverizacaoTransistorVeiculoGuia.MonitorDispositivos.MonitorDispositivosTrabalhando.Selecionado.PropertyChanged += OnStatusVehicleSelectedChanged;
            }
            // Set only after the subscription, so the flag never reports data collection without
            // the handler attached.
            getPositionData = true;
        }

        /// <summary>
        /// Mirrors TaskBtnVoltar; removing a handler that is not attached has no effect on a
        /// standard event, so running both exit paths is harmless.
        /// </summary>
        protected override Task OnRunFinishing() {
            if (SeletorPulverizacaoTransistorVeiculoGuia != null) {
                SeletorPulverizacaoTransistorVeiculoGuia.MonitorDispositivos.MonitorDispositivosTrabalhando.Selecionado.PropertyChanged -= OnStatusVehicleSelectedChanged;
            }
            getPositionData = false;
            return Task.CompletedTask;
        }

        protected override Task OnRunStarting(Void input) {
            // The status is read before the buffer is reset and the handler attached, so the
            // counts are shown as soon as the screen opens.
            ObterStatusGps();
            PopulateTargetData();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Detaches the handler and clears the flag before navigating, so no position updates
        /// arrive while the screen is being popped.
        /// </summary>
        async Task TaskBtnVoltar() {
            if (SeletorPulverizacaoTransistorVeiculoGuia != null) {
                SeletorPulverizacaoTransistorVeiculoGuia.MonitorDispositivos.MonitorDispositivosTrabalhando.Selecionado.PropertyChanged -= OnStatusVehicleSelectedChanged;
            }
            getPositionData = false;
            // The screen is popped with Void.Value, matching the Void output type of the base
            // class.
            await NavigationController.PopAsync(this, Void.Value).WithSync();
        }
    }
}
