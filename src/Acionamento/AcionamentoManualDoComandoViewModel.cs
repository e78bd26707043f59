/*
 * Backs a screen for operating the spray command by hand, exposing bindable button states and
 * commands to the view. The constructor starts in manual mode, builds twelve actuator entries and
 * wires each command to a private handler. Mode, dose and plus/minus handlers switch paired button
 * states, each guarded by its own boolean flag. The actuator command toggles the actuator passed
 * as its parameter, and confirm and back both pop this page from the navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Atuadores;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Acionamento
{
    /// <summary>
    /// Takes no input and produces no output (both type arguments are Void); all state lives in
    /// bindable properties that raise change notifications.
    /// </summary>
    public class AcionamentoManualDoComandoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        /// <summary>
        /// One command per button. Each wraps a handler below and is exposed read-only through an
        /// ICommand property for binding.
        /// </summary>
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnOpcaoManual;
        private readonly SynchronizedCommand comandoBtnOpcaoAutomatico;
        private readonly SynchronizedCommand comandoBtnMais;
        private readonly SynchronizedCommand comandoBtnMenos;
        private readonly SynchronizedCommand comandoBtnLigadoDesligado;
        private readonly SynchronizedCommand comandoBtnDose1;
        private readonly SynchronizedCommand comandoBtnDose2;
        private readonly SynchronizedCommand comandoBtnOperacaoAtuadores;

        /// <summary>
        /// Visual states for individual buttons. The constructor does not set the dose, plus, minus
        /// or actuator-operation states, so they start at the enum's default value until a handler
        /// changes them.
        /// </summary>
        private EstadosDoBotao estadoBotaoDose1;
        private EstadosDoBotao estadoBotaoDose2;
        private EstadosDoBotao estadoBotaoMais;
        private EstadosDoBotao estadoBotaoMenos;
        private EstadosDoBotao estadoBotaoOpcaoManual;
        private EstadosDoBotao estadoBotaoOpcaoAutomatico;
        private EstadosDoBotao operacaoEstadoAtuadores;
        /// <summary>
        /// True means on. The matching command flips it.
        /// </summary>
        private Boolean estadoBtnLigadoDesligado;
        private Boolean selecionadoOpcaoManual;
        private Boolean selecionadoOpcaoAutomatico;
        /// <summary>
        /// Busy flags, one per group of paired buttons. While a handler in a group runs, another
        /// call to either handler of that group is ignored.
        /// </summary>
        private Boolean semaforoOpcaoManualEAutomatico;
        private Boolean semaforoBtnMaisEMenos;
        private Boolean semaforoBtnDose1E2;

        /// <summary>
        /// Sets manual mode before the commands exist, so the view first sees manual pressed and
        /// automatic normal. The mode states go through their properties and raise change
        /// notifications.
        /// </summary>
        public AcionamentoManualDoComandoViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            this.selecionadoOpcaoManual = true;
            this.EstadoBotaoOpcaoManual = EstadosDoBotao.Pressionado;
            this.selecionadoOpcaoAutomatico = false;
            this.EstadoBotaoOpcaoAutomatico = EstadosDoBotao.Normal;
            this.semaforoOpcaoManualEAutomatico = false;
            this.semaforoBtnMaisEMenos = false;
            this.semaforoBtnDose1E2 = false;

            // Fills the collection before the view can bind to it. Each actuator gets a number
            // from 1 to 12 and starts in Normal.
            this.Atuadores = new ObservableCollection<Atuador>();

            var quantidadeAtuadores = 12;
            for (var i = 1; i <= quantidadeAtuadores; i++)
            {
                this.Atuadores.Add(new Atuador(i, EstadosDoBotao.Normal));
            }
            // The commands are created only after the collection and mode states are set, so no
            // handler can run on half-built state.
            this.comandoBtnConfirmar = new SynchronizedCommand(this.TaskBtnConfirmar);
            this.comandoBtnVoltar = new SynchronizedCommand(this.TaskBtnVoltar);
            this.comandoBtnOpcaoManual = new SynchronizedCommand(this.TaskBtnOpcaoManual);
            this.comandoBtnOpcaoAutomatico = new SynchronizedCommand(this.TaskBtnOpcaoAutomatica);
            this.comandoBtnMais = new SynchronizedCommand(this.TaskBtnMais);
            this.comandoBtnMenos = new SynchronizedCommand(this.TaskBtnMenos);
            this.comandoBtnLigadoDesligado = new SynchronizedCommand(this.TaskBtnLigadoDesligado);
            this.comandoBtnDose1 = new SynchronizedCommand(this.TaskBtnDose1);
            this.comandoBtnDose2 = new SynchronizedCommand(this.TaskBtnDose2);
            this.comandoBtnOperacaoAtuadores = new SynchronizedCommand(this.TaskBtnOperacaoAtuadores);
            this.SprayerViewModel = sprayerViewModel;
        }

        public ICommand BtnConfirmar => this.comandoBtnConfirmar;
        public ICommand BtnVoltar => this.comandoBtnVoltar;
        /// <summary>
        /// Setters here and below raise a change notification only when the value really changes,
        /// so assigning the current value again leaves bindings untouched.
        /// </summary>
        public Boolean SelecionadoOpcaoManual
        {
            get
            {
                return this.selecionadoOpcaoManual;
            }

            set
            {
                if (this.selecionadoOpcaoManual != value)
                {
                    this.selecionadoOpcaoManual = value;
                    this.OnPropertyChanged(nameof(this.SelecionadoOpcaoManual));
                }
            }
        }
        public Boolean SelecionadoOpcaoAutomatico
        {
            get
            {
                return this.selecionadoOpcaoAutomatico;
            }

            set
            {
                if (this.selecionadoOpcaoAutomatico != value)
                {
                    this.selecionadoOpcaoAutomatico = value;
                    this.OnPropertyChanged(nameof(this.SelecionadoOpcaoAutomatico));
                }
            }
        }

        /// <summary>
        /// Dose 1 and dose 2 act as a pair: the dose handlers press one and release the other.
        /// </summary>
        public EstadosDoBotao EstadoBotaoDose1
        {
            get
            {
                return this.estadoBotaoDose1;
            }

            set
            {
                if (this.estadoBotaoDose1 != value)
                {
                    this.estadoBotaoDose1 = value;
                    this.OnPropertyChanged(nameof(this.EstadoBotaoDose1));
                }
            }
        }
        public EstadosDoBotao EstadoBotaoDose2
        {
            get
            {
                return this.estadoBotaoDose2;
            }

            set
            {
                if (this.estadoBotaoDose2 != value)
                {
                    this.estadoBotaoDose2 = value;
                    this.OnPropertyChanged(nameof(this.EstadoBotaoDose2));
                }
            }
        }

        /// <summary>
        /// Confirm does the same as back: it only pops this page. No value is saved or sent here.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }
        
        private async Task TaskBtnVoltar()
        {
            await this.NavigationController.PopAsync(this).WithSync();
        }

        public EstadosDoBotao EstadoBotaoMais
        {
            get
            {
                return this.estadoBotaoMais;
            }

            set
            {
                if (this.estadoBotaoMais != value)
                {
                    this.estadoBotaoMais = value;
                    this.OnPropertyChanged(nameof(this.EstadoBotaoMais));
                }
            }
        }

        public EstadosDoBotao EstadoBotaoMenos
        {
            get
            {
                return this.estadoBotaoMenos;
            }

            set
            {
                if (this.estadoBotaoMenos != value)
                {
                    this.estadoBotaoMenos = value;
                    this.OnPropertyChanged(nameof(this.EstadoBotaoMenos));
                }
            }
        }

        public EstadosDoBotao EstadoBotaoOpcaoManual
        {
            get
            {
                return this.estadoBotaoOpcaoManual;
            }

            set
            {
                if (this.estadoBotaoOpcaoManual != value)
                {
                    this.estadoBotaoOpcaoManual = value;
                    this.OnPropertyChanged(nameof(this.EstadoBotaoOpcaoManual));
                }
            }
        }
        public EstadosDoBotao EstadoBotaoOpcaoAutomatico
        {
            get
            {
                return this.estadoBotaoOpcaoAutomatico;
            }

            set
            {
                if (this.estadoBotaoOpcaoAutomatico != value)
                {
                    this.estadoBotaoOpcaoAutomatico = value;
                    this.OnPropertyChanged(nameof(this.EstadoBotaoOpcaoAutomatico));
                }
            }
        }
        /// <summary>
        /// Bound on/off state. The toggle handler writes through this property so the view gets
        /// notified.
        /// </summary>
        public Boolean EstadoBtnLigadoDesligado
        {
            get
            {
                return this.estadoBtnLigadoDesligado;
            }

            set
            {
                if (this.estadoBtnLigadoDesligado != value)
                {
                    this.estadoBtnLigadoDesligado = value;
                    this.OnPropertyChanged(nameof(this.EstadoBtnLigadoDesligado));
                }
            }
        }

        /// <summary>
        /// Not changed by any handler in this class; the actuator command changes each actuator's
        /// own state instead.
        /// </summary>
        public EstadosDoBotao OperacaoEstadoAtuadores
        {
            get
            {
                return this.operacaoEstadoAtuadores;
            }

            set
            {
                if (this.operacaoEstadoAtuadores != value)
                {
                    this.operacaoEstadoAtuadores = value;
                    this.OnPropertyChanged(nameof(this.OperacaoEstadoAtuadores));
                }
            }
        }

        private ObservableCollection<Atuador> atuadores;
        /// <summary>
        /// The setter compares with object.Equals, so assigning the same collection, or null when
        /// it is already null, sends no notification.
        /// </summary>
        public ObservableCollection<Atuador> Atuadores
        {
            get { return this.atuadores; }
            set
            {
                if (object.Equals(this.Atuadores, value)) return;
                this.atuadores = value;
                this.OnPropertyChanged(nameof(this.Atuadores));
            }
        }

        public ICommand BtnOpcaoManual => this.comandoBtnOpcaoManual;
        public ICommand BtnOpcaoAutomatico => this.comandoBtnOpcaoAutomatico;
        public ICommand BtnMais => this.comandoBtnMais;
        public ICommand BtnMenos => this.comandoBtnMenos;
        public ICommand BtnLigadoDesligado => this.comandoBtnLigadoDesligado;
        public ICommand BtnDose1 => this.comandoBtnDose1;
        public ICommand BtnDose2 => this.comandoBtnDose2;
        public ICommand BtnOperacaoAtuadores => this.comandoBtnOperacaoAtuadores;

        public SprayerViewModel SprayerViewModel { get; }

        /// <summary>
        /// Switches to automatic mode by clearing the manual selection and releasing its button,
        /// then selecting automatic and pressing its button. Manual and automatic always end in
        /// opposite states. The work is synchronous, so it returns an already finished task.
        /// </summary>
        private Task TaskBtnOpcaoAutomatica()
        {
            // Skips the switch if a mode change is already running.
            if (!this.semaforoOpcaoManualEAutomatico)
            {
                this.semaforoOpcaoManualEAutomatico = true;

                this.SelecionadoOpcaoManual = false;
                this.EstadoBotaoOpcaoManual = EstadosDoBotao.Normal;
                this.SelecionadoOpcaoAutomatico = true;
                this.EstadoBotaoOpcaoAutomatico = EstadosDoBotao.Pressionado;

                this.semaforoOpcaoManualEAutomatico = false;
            }

            return Task.CompletedTask;
        }
        /// <summary>
        /// Mirror of the automatic handler: selects manual, presses its button and releases
        /// automatic.
        /// </summary>
        private Task TaskBtnOpcaoManual()
        {
            if (!this.semaforoOpcaoManualEAutomatico)
            {
                this.semaforoOpcaoManualEAutomatico = true;

                this.SelecionadoOpcaoManual = true;
                this.EstadoBotaoOpcaoManual = EstadosDoBotao.Pressionado;
                this.SelecionadoOpcaoAutomatico = false;
                this.EstadoBotaoOpcaoAutomatico = EstadosDoBotao.Normal;

                this.semaforoOpcaoManualEAutomatico = false;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Shows a short press on the plus button: pressed, a 200 ms wait, then normal again. No
        /// count is changed here.
        /// </summary>
        private async Task TaskBtnMais()
        {
            if (!this.semaforoBtnMaisEMenos)
            {
                // The flag is held during the whole wait and is shared with minus. For example,
                // plus pressed at 0 ms and minus at 100 ms: minus is ignored, and plus goes back
                // to normal at about 200 ms.
                this.semaforoBtnMaisEMenos = true;

                this.EstadoBotaoMais = EstadosDoBotao.Pressionado;
                // Resumes on the captured synchronization context, so the state change and its
                // notification happen on the same context as the press.
                await Task.Delay(200).ConfigureAwait(true);
                this.EstadoBotaoMais = EstadosDoBotao.Normal;

                this.semaforoBtnMaisEMenos = false;
            }
        }
        
        /// <summary>
        /// Same short-press display as plus, for the minus button, sharing the same busy flag.
        /// </summary>
        private async Task TaskBtnMenos()
        {
            if (!this.semaforoBtnMaisEMenos)
            {
                this.semaforoBtnMaisEMenos = true;

                this.EstadoBotaoMenos = EstadosDoBotao.Pressionado;
                await Task.Delay(200).ConfigureAwait(true);
                this.EstadoBotaoMenos = EstadosDoBotao.Normal;

                this.semaforoBtnMaisEMenos = false;
            }
        }
        
        /// <summary>
        /// Flips the on/off state. It reads the field and writes through the property, so every
        /// toggle raises one notification.
        /// </summary>
        private Task TaskBtnLigadoDesligado()
        {
            if (!this.estadoBtnLigadoDesligado)
            {
                this.EstadoBtnLigadoDesligado = true;
            }
            else
            {
                this.EstadoBtnLigadoDesligado = false;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Presses dose 1 and releases dose 2. Returning void rather than a task, it finishes
        /// before the command call returns.
        /// </summary>
        private void TaskBtnDose1()
        {
            if (!this.semaforoBtnDose1E2)
            {
                this.semaforoBtnDose1E2 = true;

                this.EstadoBotaoDose1 = EstadosDoBotao.Pressionado;
                this.EstadoBotaoDose2 = EstadosDoBotao.Normal;

                this.semaforoBtnDose1E2 = false;
            }
        }
        private void TaskBtnDose2()
        {
            if (!this.semaforoBtnDose1E2)
            {
                this.semaforoBtnDose1E2 = true;

                this.EstadoBotaoDose1 = EstadosDoBotao.Normal;
                this.EstadoBotaoDose2 = EstadosDoBotao.Pressionado;

                this.semaforoBtnDose1E2 = false;
            }
        }

        /// <summary>
        /// The command parameter is expected to be the actuator the user touched. A null or any
        /// other type is ignored and nothing changes.
        /// </summary>
        public Task TaskBtnOperacaoAtuadores(Object parametro)
        {
            if (parametro is Atuador atuador)
            {
                // Normal becomes Pressionado, and any other state becomes Normal, so two presses
                // in a row return an actuator to Normal.
                atuador.Estado = atuador.Estado == EstadosDoBotao.Normal ? EstadosDoBotao.Pressionado : EstadosDoBotao.Normal;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Nothing to prepare on start or release on finish. Both hooks return finished tasks.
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
