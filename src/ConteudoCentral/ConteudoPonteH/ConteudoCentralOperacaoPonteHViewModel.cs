/*
 * Drives the sprayer's central operation screen: a tank level readout and bindable commands. The
 * constructor stores its services and wires only the fill-tank command. That command builds one
 * fill-tank presenter on first use, navigates to it, and after navigation completes reloads the
 * tank capacity from the shared SprayerViewModel's device parameters. Capacity and current
 * quantity are plain values whose setters do not notify, while the percentage is recomputed on
 * every read. Dispose releases the fill-tank command and, if one was built, the presenter.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using System.Threading.Tasks;
using Solribex.Framework.Aplicacao;
using Solribex.Maquina.Mensagens;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPonteH
{
    public class ConteudoCentralOperacaoPonteHViewModel : IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged, IDisposable
    {

        #region Campos

        /// <summary>
        /// Factory called at most once per instance, on the first run of the fill-tank command.
        /// </summary>
        private readonly Factory<PresenterBase<EncherTanqueViewModel, Void, Void>> fabricaEncherTanqueViewModel;

        /// <summary>
        /// Null until the first fill-tank run, then reused for every later push and disposed in
        /// Dispose.
        /// </summary>
        private PresenterBase<EncherTanqueViewModel, Void, Void> encherTanqueViewModel;

        /// <summary>
        /// Nullable backing fields whose getters turn null into 0, although the constructor sets
        /// both.
        /// </summary>
        private double? capacidadeTanque;
        private double? quantidadeAtualTanque;

        /// <summary>
        /// Only comandoEncherTanque is assigned inside this class; the other four stay null until
        /// set from outside.
        /// </summary>
        private SynchronizedCommand comandoDoseReal1;
        private SynchronizedCommand comandoDoseReal2;
        private SynchronizedCommand comandoEncherTanque;
        private SynchronizedCommand comandoTaxaFixa;
        private SynchronizedCommand comandoTaxaVariada;
        private ConfiguracaoSprayer configuracaoSprayer;
        private SprayerViewModel sprayerViewModel;

        #endregion

        public ConteudoCentralOperacaoPonteHViewModel(Bus bus, MessageDialog messageDialog, Factory<PresenterBase<EncherTanqueViewModel, Void, Void>> fabricaEncherTanqueViewModel, NavigationController navigationController, SprayerViewModel sprayerViewModel)
        {
            SprayerViewModel = sprayerViewModel;

            Bus = bus;
            MessageDialog = messageDialog;
            NavigationController = navigationController;
            this.fabricaEncherTanqueViewModel = fabricaEncherTanqueViewModel;

            // The only command the constructor creates, and Dispose relies on it being present.
            ComandoEncherTanque = new SynchronizedCommand(TaskBtnPopUpEncherTanque, SynchronizationBehavior.Ignore, true);
            // These starting values give a percentage of 100 * (122 / 1000) = 12.2 until the
            // capacity is reloaded.
            CapacidadeTanque = 1000;
            QuantidadeAtualTanque = 122;

        }

        public SynchronizedCommand ComandoDoseReal1
        {
            get => comandoDoseReal1;
            set
            {
                // An equal value returns early, so bindings get no notification for a no-op
                // assignment; the other setters follow the same pattern.
                if (Equals(comandoDoseReal1, value)) return;

                comandoDoseReal1 = value;

                RaisePropertyChanged();

            }
        }

        public SynchronizedCommand ComandoDoseReal2
        {
            get => comandoDoseReal2;
            set
            {
                if (Equals(comandoDoseReal2, value)) return;

                comandoDoseReal2 = value;

                RaisePropertyChanged();

            }
        }

        public SynchronizedCommand ComandoEncherTanque
        {
            get => comandoEncherTanque;
            set
            {
                if (Equals(comandoEncherTanque, value)) return;

                comandoEncherTanque = value;

                RaisePropertyChanged();

            }
        }

        public SynchronizedCommand ComandoTaxaFixa
        {
            get => comandoTaxaFixa;
            set
            {
                if (Equals(comandoTaxaFixa, value)) return;

                comandoTaxaFixa = value;

                RaisePropertyChanged();

            }
        }

        public SynchronizedCommand ComandoTaxaVariada
        {
            get => comandoTaxaVariada;
            set
            {
                if (Equals(comandoTaxaVariada, value)) return;

                comandoTaxaVariada = value;

                RaisePropertyChanged();

            }
        }

        public double CapacidadeTanque
        {
            get
            {
                return capacidadeTanque ?? default;
            }
            // Raises no PropertyChanged, so any code that changes it must raise CapacidadeTanque
            // and PorcentagemAtualTanque itself, as TaskBtnPopUpEncherTanque does.
            set
            {
                capacidadeTanque = value;
            }
        }

        public double QuantidadeAtualTanque
        {
            get
            {
                return quantidadeAtualTanque ?? default;
            }
            set
            {
                quantidadeAtualTanque = value;
            }
        }

        public double PorcentagemAtualTanque
        {
            get
            {
                // Uses double division on each read, so a capacity of 0 gives Infinity, or NaN
                // when the quantity is also 0, instead of throwing.
                return 100 * (QuantidadeAtualTanque / CapacidadeTanque);
            }
        }

        public async Task TaskBtnPopUpEncherTanque()
        {
            // Creating the presenter lazily means the same instance is pushed on every later run
            // of the command.
            if (encherTanqueViewModel == null)
            {
                encherTanqueViewModel = fabricaEncherTanqueViewModel.Create();
            }

            // ConfigureAwait(true) resumes on the captured synchronization context, so the
            // property updates and notifications below run there.
            await NavigationController.PushAsync(encherTanqueViewModel).ConfigureAwait(true);

            // This runs only after PushAsync completes. It assigns the backing field directly and
            // raises PropertyChanged for CapacidadeTanque and PorcentagemAtualTanque.
            // SprayerViewModel comes through the constructor; its device parameters must already be loaded at this point.
            capacidadeTanque = SprayerViewModel.DispositivoControlando.Parametros.CapacidadeDoTanqueEmLitros.Value;
            RaisePropertyChanged(nameof(CapacidadeTanque));
            RaisePropertyChanged(nameof(PorcentagemAtualTanque));
        }

        public ConfiguracaoSprayer ConfiguracaoSprayer
        {
            get => configuracaoSprayer;
            set
            {
                if (Equals(configuracaoSprayer, value)) return;

                configuracaoSprayer = value;

                RaisePropertyChanged();
            }
        }

        public Bus Bus { get; }

        public MessageDialog MessageDialog { get; }

        public NavigationController NavigationController { get; }

        public SprayerViewModel SprayerViewModel
        {
            get => sprayerViewModel;
            set
            {
                if (Equals(sprayerViewModel, value)) return;

                sprayerViewModel = value;

                RaisePropertyChanged();
            }
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public void Dispose()
        {
            // The presenter is disposed only if it was ever created; the null-conditional skips it
            // otherwise.
            ComandoEncherTanque.Dispose();
            ((IDisposable)this.encherTanqueViewModel)?.Dispose();
        }

        /// <summary>
        /// Chama o Evento de PropertyChanged
        /// </summary>
        /// <param name="prop">Nome da Propriedade.</param>
        private void RaisePropertyChanged([CallerMemberName] string prop = "")
        {
            // CallerMemberName fills in the calling setter's property name, and with no
            // subscribers nothing is invoked.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
    }
}
