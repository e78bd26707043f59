/*
 * Backs a central operation screen by exposing the tank's capacity, current amount and fill
 * percentage, plus a set of commands for binding. Only the tank-filling command is created in the
 * constructor; the other commands stay null until a caller assigns them through their setters.
 * Running that command builds the fill-tank presenter on first use, pushes it onto the navigation
 * stack, then refreshes the capacity from the sprayer view model and notifies bindings. Every
 * settable property follows one pattern: if Equals reports the same value it returns early,
 * otherwise it stores the value and raises PropertyChanged. Dispose releases the fill command and,
 * when it is disposable, the presenter.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoTransistor
{
    public class ConteudoCentralOperacaoTransistorViewModel :
        IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged, IDisposable
    {
        #region Campos
        
        /// <summary>
        /// Used only by TaskBtnPopUpEncherTanque, and its product is cached in the field below so
        /// that later presses reuse one presenter instance.
        /// </summary>
        private readonly Factory<PresenterBase<EncherTanqueViewModel, Void, Void>> fabricaEncherTanqueViewModel;
        private PresenterBase<EncherTanqueViewModel, Void, Void> encherTanqueViewModel;

        private SynchronizedCommand comandoDoseReal1;
        private SynchronizedCommand comandoDoseReal2;
        private SynchronizedCommand comandoEncherTanque;
        private SynchronizedCommand comandoTaxaFixa;
        private SynchronizedCommand comandoTaxaVariada;
        
        private double? capacidadeTanque;
        private double? quantidadeAtualTanque;

        private ConfiguracaoSprayer configuracaoSprayer;
        private SprayerViewModel sprayerViewModel;        
        
        #endregion

        #region Construtores

        public ConteudoCentralOperacaoTransistorViewModel(Bus bus,
            MessageDialog messageDialog,
            Factory<PresenterBase<EncherTanqueViewModel, Void, Void>> fabricaEncherTanqueViewModel, 
            NavigationController navigationController, SprayerViewModel sprayerViewModel)
        {
            // Goes through the property setter, so PropertyChanged fires, but nothing can be
            // subscribed yet during construction.
            SprayerViewModel = sprayerViewModel;
            Bus = bus;
            MessageDialog = messageDialog;
            NavigationController = navigationController;
            this.fabricaEncherTanqueViewModel = fabricaEncherTanqueViewModel;

            // The command wraps the async method, so each execution awaits the navigation push and
            // the capacity refresh that follows it.
            ComandoEncherTanque = new SynchronizedCommand(TaskBtnPopUpEncherTanque);
            
            // These starting values apply until the first fill dialog runs; with 1000 and 122,
            // PorcentagemAtualTanque yields 100 * (122 / 1000) = 12.2.
            capacidadeTanque = 1000.0;
            quantidadeAtualTanque = 122.0;
        }

        #endregion
        
        #region Propriedades (singulares)

        public SynchronizedCommand ComandoDoseReal1
        {
            get { return comandoDoseReal1; }
            set
            {
                if (Equals(comandoDoseReal1, value)) return;
                comandoDoseReal1 = value;
                RaisePropertyChanged();
            }
        }

        public SynchronizedCommand ComandoDoseReal2
        {
            get { return comandoDoseReal2; }
            set
            {
                if (Equals(comandoDoseReal2, value)) return;
                comandoDoseReal2 = value;
                RaisePropertyChanged();
            }
        }

        public SynchronizedCommand ComandoEncherTanque
        {
            get { return comandoEncherTanque; }
            set
            {
                if (Equals(comandoEncherTanque, value)) return;
                comandoEncherTanque = value;
                RaisePropertyChanged();
            }
        }

        public SynchronizedCommand ComandoTaxaFixa
        {
            get { return comandoTaxaFixa; }
            set
            {
                if (Equals(comandoTaxaFixa, value)) return;
                comandoTaxaFixa = value;
                RaisePropertyChanged();
            }
        }

        public SynchronizedCommand ComandoTaxaVariada
        {
            get { return comandoTaxaVariada; }
            set
            {
                if (Equals(comandoTaxaVariada, value)) return;
                comandoTaxaVariada = value;
                RaisePropertyChanged();
            }
        }
        
        public Double CapacidadeTanque
        {
            // GetValueOrDefault returns 0.0 while the field holds no value, so bindings never see
            // null.
            get { return capacidadeTanque.GetValueOrDefault(); }            
        }

        public Double QuantidadeAtualTanque
        {
            get { return quantidadeAtualTanque.GetValueOrDefault();}            
        }

        public Double PorcentagemAtualTanque
        {
            // Computed on every read and never stored; with a capacity of 0, double division gives
            // Infinity (or NaN when the amount is also 0) instead of throwing.
            get { return 100.0 * (QuantidadeAtualTanque / CapacidadeTanque);}            
        }
        
        public async Task TaskBtnPopUpEncherTanque()
        {
            // The presenter is created only on the first press, so any state it holds carries over
            // to later openings.
            if (encherTanqueViewModel is null)
            {
                encherTanqueViewModel = fabricaEncherTanqueViewModel.Create();
            }

            // ConfigureAwait(true) resumes on the captured synchronization context, so the
            // notifications below are raised on that same context.
            await NavigationController.PushAsync(encherTanqueViewModel).ConfigureAwait(true);
            // Read only after the dialog's push completes, from the SprayerViewModel that the
            // constructor received. Only the capacity field changes here, and a change notification is
            // raised for CapacidadeTanque and PorcentagemAtualTanque.
            capacidadeTanque = SprayerViewModel.DispositivoControlando.Parametros.CapacidadeDoTanqueEmLitros.Value;
            // The capacity is notified first and the derived percentage after it;
            // QuantidadeAtualTanque is not notified because this method does not change it.
            RaisePropertyChanged(nameof(CapacidadeTanque));
            RaisePropertyChanged(nameof(PorcentagemAtualTanque));
        }

        public ConfiguracaoSprayer ConfiguracaoSprayer
        {
            get { return configuracaoSprayer; }
            set
            {
                if (Equals(configuracaoSprayer, value)) return;
                configuracaoSprayer = value;
                RaisePropertyChanged();
            }
        }

        #endregion
        #region Propriedades (plurais)

        public Bus Bus { get; }

        public MessageDialog MessageDialog { get; }

        public NavigationController NavigationController { get; }

        public SprayerViewModel SprayerViewModel
        {
            get { return sprayerViewModel; }
            set
            {
                if (Equals(sprayerViewModel, value)) return;
                sprayerViewModel = value;
                RaisePropertyChanged();
            }
        }

        #endregion        

        #region Eventos de propriedades

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Métodos (públicos)

        public void Dispose()
        {
            // Disposes whichever command is currently assigned, which may be a different instance
            // if the setter replaced the one built in the constructor; the presenter is skipped
            // when it was never created or is not IDisposable.
            ComandoEncherTanque.Dispose();
            (encherTanqueViewModel as IDisposable)?.Dispose();
        }

        #endregion
        #region Métodos (privados)

        /// <summary>
        /// When no argument is given, CallerMemberName fills prop with the calling property's name;
        /// TaskBtnPopUpEncherTanque passes names explicitly because it is not the property that
        /// changed.
        /// </summary>
        private void RaisePropertyChanged([CallerMemberName] String prop = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
        
        #endregion
    }
}
