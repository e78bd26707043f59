/*
 * Backs a main-content screen that shows a sprayer tank's capacity, current amount and fill
 * percentage, and offers a command to open a fill-tank page. The fill-tank command lazily creates
 * one presenter from the injected factory, pushes it through the navigation controller, and
 * afterwards reloads the capacity from the sprayer configuration and notifies views. Each settable
 * property compares the new value with `Equals` and raises `PropertyChanged` only on a real
 * change. `Dispose` releases the fill-tank command and, if it was ever created, the fill-tank
 * presenter.
 */
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using System.Threading.Tasks;
using System;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Presentation.View.UseCase;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPulverizacaoTransistorVeiculoNenhum
{
    public class ConteudoCentralOperacaoTransistorVeiculoNenhumViewModel : IModeloApresentacaoConteudoPrincipal
    {
        /// <summary>
        /// Factory for the fill-tank presenter. It is called at most once, the first time the
        /// fill-tank command runs.
        /// </summary>
        private readonly Factory<PresenterBase<EncherTanqueViewModel, Void, Void>>
            fabricaEncherTanqueViewModel;

        /// <summary>
        /// Stays null until the fill-tank command first runs. After that, the same instance is
        /// pushed on every later run and is disposed in `Dispose`.
        /// </summary>
        private PresenterBase<EncherTanqueViewModel, Void, Void>
            encherTanqueViewModel;

        /// <summary>
        /// Nullable backing values. The public getters below turn null into 0.
        /// </summary>
        private double? capacidadeTanque;
        private double? quantidadeAtualTanque;

        public ConteudoCentralOperacaoTransistorVeiculoNenhumViewModel(
            ConfiguracaoSprayer configuracaoSprayer,
            Factory<PresenterBase<EncherTanqueViewModel, Void, Void>>
                fabricaEncherTanqueViewModel,
            NavigationController navigationController)
        {

            this.NavigationController = navigationController;

            this.ConfiguracaoSprayer = configuracaoSprayer;

            this.fabricaEncherTanqueViewModel = fabricaEncherTanqueViewModel;

            // The fill-tank command wraps the async method below. It is the only command this
            // constructor assigns.
            ComandoEncherTanque = new SynchronizedCommand(TaskBtnPopUpEncherTanque);

            // Initial values, so before any fill the percentage reads 100 * (122 / 1000) = 12.2.
            this.capacidadeTanque = 1000;
            this.quantidadeAtualTanque = 122;
        }

        private SynchronizedCommand comandoDoseReal1;

        public SynchronizedCommand ComandoDoseReal1
        {
            get => this.comandoDoseReal1;

            set
            {
                // Equal values return early, so setting the same command again raises no
                // notification.
                if (Equals(this.comandoDoseReal1, value))
                    return;

                this.comandoDoseReal1 = value;

                this.RaisePropertyChanged();
            }
        }

        private SynchronizedCommand comandoDoseReal2;

        public SynchronizedCommand ComandoDoseReal2
        {
            get => this.comandoDoseReal2;

            set
            {
                if (Equals(this.comandoDoseReal2, value))
                    return;

                this.comandoDoseReal2 = value;

                this.RaisePropertyChanged();
            }
        }

        private SynchronizedCommand comandoEncherTanque;

        public SynchronizedCommand ComandoEncherTanque
        {
            get => this.comandoEncherTanque;

            set
            {
                if (Equals(this.comandoEncherTanque, value))
                    return;

                this.comandoEncherTanque = value;

                this.RaisePropertyChanged();
            }
        }

        private SynchronizedCommand comandoTaxaFixa;

        public SynchronizedCommand ComandoTaxaFixa
        {
            get => this.comandoTaxaFixa;

            set
            {
                if (Equals(this.comandoTaxaFixa, value))
                    return;

                this.comandoTaxaFixa = value;

                this.RaisePropertyChanged();
            }
        }

        private SynchronizedCommand comandoTaxaVariada;

        public SynchronizedCommand ComandoTaxaVariada
        {
            get => this.comandoTaxaVariada;

            set
            {
                if (Equals(this.comandoTaxaVariada, value))
                    return;

                this.comandoTaxaVariada = value;

                this.RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A null capacity reads as 0.
        /// </summary>
        public double CapacidadeTanque => this.capacidadeTanque.GetValueOrDefault();

        public double QuantidadeAtualTanque => this.quantidadeAtualTanque.GetValueOrDefault();

        /// <summary>
        /// Computed from the two getters on each read, so it has no backing field and must be
        /// re-announced whenever capacity or amount changes. With double division, capacity 0 gives
        /// Infinity, or NaN when the amount is also 0.
        /// </summary>
        public double PorcentagemAtualTanque => 100 * (this.QuantidadeAtualTanque / this.CapacidadeTanque);

        public async Task TaskBtnPopUpEncherTanque()
        {
            // Lazy creation keeps a single presenter for this view model's lifetime.
            if (this.encherTanqueViewModel == null)
            {
                this.encherTanqueViewModel
                    = this.fabricaEncherTanqueViewModel.Create();
            }

            await this.NavigationController.PushAsync(
                this.encherTanqueViewModel)
                .WithSync();

            // Runs only after the fill-tank page's push completes, so capacity is re-read from the
            // sprayer settings as they stand after that dialog, and the views are told of it.
            this.capacidadeTanque
                = this.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Parametros.CapacidadeDoTanqueEmLitros.Value;
            // Both names are raised because the percentage depends on capacity. Views bound to the
            // percentage would otherwise keep the old figure.
            this.RaisePropertyChanged(nameof(this.CapacidadeTanque));
            this.RaisePropertyChanged(nameof(this.PorcentagemAtualTanque));
        }

        private ConfiguracaoSprayer configuracaoSprayer;
        public ConfiguracaoSprayer ConfiguracaoSprayer
        {
            get => this.configuracaoSprayer;

            set
            {
                // Same change guard as the command properties.
                if (Equals(this.configuracaoSprayer, value))
                    return;

                this.configuracaoSprayer = value;

                this.RaisePropertyChanged();
            }
        }

        public Bus Bus
        {
            get;
        }

        public MessageDialog MessageDialog
        {
            get;
        }

        public NavigationController NavigationController
        {
            get;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            // Assumes the command field is not null. The constructor sets it, and only the setter
            // can replace it.
            this.comandoEncherTanque.Dispose();

            ((IDisposable)this.encherTanqueViewModel)?.Dispose();
        }

        /// <summary>
        /// `CallerMemberName` fills `prop` with the calling property's name when no argument is
        /// passed, so setters call this method without arguments.
        /// </summary>
        private void RaisePropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName]string
                prop = "")
        {
            // The null-conditional call skips raising when no handler is attached.
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }
    }
}
