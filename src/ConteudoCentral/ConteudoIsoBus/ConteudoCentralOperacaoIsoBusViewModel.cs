/*
 * Backs a central operation screen that shows the tank level and opens a fill-tank screen. The
 * constructor stores its services and the sprayer view model, builds ComandoEncherTanque around
 * TaskBtnPopUpEncherTanque, and seeds the tank with start values of 1000 and 122, which gives a
 * reading of 12.2 percent. Running the command creates the fill-tank presenter on first use,
 * pushes it through the navigation controller, and after the push completes takes the capacity
 * from the sprayer's controlling device and announces the new values. Dispose releases the command
 * and, if one was created, the presenter.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Presentation.View.Components.Seletor;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoIsoBus
{
    public class ConteudoCentralOperacaoIsoBusViewModel : IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged, IDisposable
         
    {
        /// <summary>
        /// The first non-null presenter it creates is cached in encherTanqueViewModel and reused by
        /// every later run of the command.
        /// </summary>
        private readonly Factory<PresenterBase<EncherTanqueViewModel, Void, Void>> fabricaEncherTanqueViewModel;

        private PresenterBase<EncherTanqueViewModel, Void, Void> encherTanqueViewModel;

        /// <summary>
        /// Nullable backing values read through GetValueOrDefault, so a null would read as 0.
        /// </summary>
        private double? capacidadeTanque;
        private double? quantidadeAtualTanque;

        public ConteudoCentralOperacaoIsoBusViewModel(Bus bus, MessageDialog messageDialog, 
            Factory<PresenterBase<EncherTanqueViewModel, Void, Void>> fabricaEncherTanqueViewModel, NavigationController navigationController, SprayerViewModel sprayerViewModel)
        {
            SprayerViewModel = sprayerViewModel;
            Bus = bus;
            MessageDialog = messageDialog;
            NavigationController = navigationController;
            this.fabricaEncherTanqueViewModel = fabricaEncherTanqueViewModel;

            // Created here so the command exists before any view binds to it;
            // TaskBtnPopUpEncherTanque is the work it runs.
            ComandoEncherTanque = new SynchronizedCommand(TaskBtnPopUpEncherTanque, SynchronizationBehavior.Ignore, true);


            capacidadeTanque = 1000;
            quantidadeAtualTanque = 122;
            
        }



        /// <summary>
        /// Left null by the constructor, as are the other command properties except
        /// ComandoEncherTanque, until a command is assigned through its setter.
        /// </summary>
        private SynchronizedCommand comandoDoseReal1;

        public SynchronizedCommand ComandoDoseReal1
        {
            get => comandoDoseReal1;
            set
            {
                if (Equals(comandoDoseReal1, value))
                {
                    return;
                }
                comandoDoseReal1 = value;
                RaisePropertyChanged();
            }
        }



        private SynchronizedCommand comandoDoseReal2;

        public SynchronizedCommand ComandoDoseReal2
        {
            get => comandoDoseReal2;
            set
            {
                if (Equals(comandoDoseReal2, value))
                {
                    return;
                }
                comandoDoseReal2 = value;
                RaisePropertyChanged();
            }
        }

        private SynchronizedCommand comandoEncherTanque;

        public SynchronizedCommand ComandoEncherTanque
        {
            get => comandoEncherTanque;
            set
            {
                if (Equals(comandoEncherTanque, value))
                {
                    return;
                }
                comandoEncherTanque = value;
                RaisePropertyChanged();
            }
        }

        private SynchronizedCommand comandoTaxaFixa;

        public SynchronizedCommand ComandoTaxaFixa
        {
            get => comandoTaxaFixa;
            set
            {
                if (Equals(comandoTaxaFixa, value))
                {
                    return;
                }
                comandoTaxaFixa = value;
                RaisePropertyChanged();
            }
        }

        private SynchronizedCommand comandoTaxaVariada;

        public SynchronizedCommand ComandoTaxaVariada
        {
            get => comandoTaxaVariada;
            set
            {
                if (Equals(comandoTaxaVariada, value))
                {
                    return;
                }
                comandoTaxaVariada = value;
                RaisePropertyChanged();
            }
        }
        public double CapacidadeTanque
        {
            get
            {
                return capacidadeTanque.GetValueOrDefault();
            }
        }

        public double QuantidadeAtualTanque
        {
            get
            {
                return quantidadeAtualTanque.GetValueOrDefault();
            }
        }

        public double PorcentagemAtualTanque
        {
            get
            {
                // Computed on each read from the two properties above, so 122 of 1000 gives 12.2;
                // with a capacity of 0, double division yields Infinity, or NaN when the quantity
                // is also 0, and does not throw.
                return (100 * (QuantidadeAtualTanque / CapacidadeTanque));
            }
        }


        /// <summary>
        /// The returned Task completes only after PushAsync completes and the capacity has been
        /// refreshed.
        /// </summary>
        public async Task TaskBtnPopUpEncherTanque()
        {
            if (encherTanqueViewModel == null)
            {

                encherTanqueViewModel = fabricaEncherTanqueViewModel.Create();

            }

            // ConfigureAwait(true) resumes on the captured synchronization context, so the
            // capacity update and PropertyChanged events below run on the same context that
            // started the call.
            await NavigationController.PushAsync(encherTanqueViewModel)
                .ConfigureAwait(true);

            // Runs after PushAsync completes. SprayerViewModel comes through the constructor; its
            // controlling device and the capacity value must be set here, or this line throws. Views bound to
            // CapacidadeTanque or PorcentagemAtualTanque are told of the new value.
            capacidadeTanque = SprayerViewModel.DispositivoControlando.Parametros.CapacidadeDoTanqueEmLitros.Value;
            RaisePropertyChanged(nameof(CapacidadeTanque));
            // PorcentagemAtualTanque has no field of its own and must be announced by name
            // whenever one of its inputs changes; a new capacity of 2000 with the quantity still
            // 122 gives 6.1.
            RaisePropertyChanged(nameof(PorcentagemAtualTanque));
        }


        private ConfiguracaoSprayer configuracaoSprayer;

        public ConfiguracaoSprayer ConfiguracaoSprayer
        {
            get => configuracaoSprayer;
            set
            {
                if (Equals(configuracaoSprayer, value))
                {
                    return;
                }
                configuracaoSprayer = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Get-only, set once in the constructor; NavigationController is the one used to push the
        /// fill-tank presenter.
        /// </summary>
        public Bus Bus { get; }

        public MessageDialog MessageDialog { get; }

        public NavigationController NavigationController { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        private SprayerViewModel sprayerViewModel;

        public SprayerViewModel SprayerViewModel
        {
            get => sprayerViewModel;
            set
            {
                if (Equals(sprayerViewModel, value))
                {
                    return;
                }

                sprayerViewModel = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The presenter is cast to IDisposable, and ?. skips it when no run of the command has
        /// created it, since casting a null reference yields null.
        /// </summary>
        public void Dispose()
        {
            ComandoEncherTanque.Dispose();
            ((IDisposable)encherTanqueViewModel)?.Dispose();
        }

        /// <summary>
        /// Same helper as on the navigation view model: the caller's property name arrives through
        /// CallerMemberName unless a name is passed, as TaskBtnPopUpEncherTanque does for the
        /// read-only tank properties.
        /// </summary>
        private void RaisePropertyChanged([CallerMemberName] string prop = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }



    }
}
