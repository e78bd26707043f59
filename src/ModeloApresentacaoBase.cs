/*
 * Provides a base presentation model that checks and stores the message bus, dialog and navigation
 * controller shared by derived screens, plus the top-level sprayer presentation model. The base
 * starts with the loading flag raised and notifies bindings only when that flag really changes.
 * Its back method pops the model off the navigation stack with a result. The principal model
 * passes its eight presenter factories through to its generic sprayer base and wires a back
 * command that pops it without a result.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Solribex.Validation;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel
{
    public abstract class ModeloApresentacaoBase<TInput, TResult> : PresentationModelBase<TInput, TResult>
    {
        /// <summary>
        /// Each dependency is checked with Requires.NotNull before any of them is stored, so a bad
        /// argument is reported at construction rather than on first use.
        /// </summary>
        protected ModeloApresentacaoBase(Bus bus, MessageDialog messageDialog, NavigationController navigationController)
        {
            Requires.NotNull(bus, nameof(bus));
            Requires.NotNull(messageDialog, nameof(messageDialog));
            Requires.NotNull(navigationController, nameof(navigationController));

            this.Bus = bus;
            this.MessageDialog = messageDialog;
            this.NavigationController = navigationController;
            // Set through the property rather than the field: the field starts false, so this
            // raises one PropertyChanged for ExibirCarregamento during construction.
            this.ExibirCarregamento = true;
        }

        public Bus Bus { get; }

        public NavigationController NavigationController { get; }

        public MessageDialog MessageDialog { get; }

        private bool exibirCarregamento;

        [Display(Name = "ExibirCarregamento", GroupName = "Dados", Order = 1)]
        public bool ExibirCarregamento
        {
            get => exibirCarregamento;
            set
            {
                // Setting the same value again, e.g. true twice, returns here and raises no second
                // notification.
                if (exibirCarregamento == value) return;
                exibirCarregamento = value;
                OnPropertyChanged(nameof(ExibirCarregamento));
            }
        }

        /// <summary>
        /// Pops this model from the navigation stack and hands retorno back to whoever pushed it.
        /// </summary>
        public async Task VoltarComBackButtonPressAsync(TResult retorno)
        {
            await NavigationController.PopAsync(this, retorno).WithSync();
        }
    }
}

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel
{
    /// <summary>
    /// The eight type arguments line up by position with the eight factory parameters below, so
    /// their orders must match.
    /// </summary>
    public sealed class ModeloApresentacaoPrincipal : Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer.AplicativoSprayer<
                                    SeletorPulverizacaoPonteHVeiculoNenhum,
                                    SeletorPulverizacaoIsoBus,
                                    SeletorPulverizacaoTransistor,
                                    PulverizacaoSimuladoVeiculoNenhum,
                                    SeletorPulverizacaoPonteHVeiculoGuia,
                                    SeletorPulverizacaoIsoBusVeiculoGuia,
                                    SeletorPulverizacaoTransistorVeiculoGuia,
                                    PulverizacaoSimuladoVeiculoGuia>
    {
        public ModeloApresentacaoPrincipal(Solribex.Framework.Aplicacao.Messaging.Bus bus,
            MessageDialog messageDialog, NavigationController navigationController,
            SynchronizationContext synchronizatonContext,
            Factory<PresenterBase<SeletorPulverizacaoPonteHVeiculoNenhum, SessaoDoDispositivo, Void>> fabricaPonteHVeiculoNenhum,
                        Factory<PresenterBase<SeletorPulverizacaoIsoBus, SessaoDoDispositivo, Void>> fabricaIsoBusVeiculoNenhum,
                        Factory<PresenterBase<SeletorPulverizacaoTransistor, SessaoDoDispositivo, Void>> fabricaTransistorVeiculoNenhum,
                        Factory<PresenterBase<PulverizacaoSimuladoVeiculoNenhum, SessaoDoDispositivo, Void>> fabricaSimuladoVeiculoNenhum,
                        Factory<PresenterBase<SeletorPulverizacaoPonteHVeiculoGuia, SessaoDoDispositivo, Void>> fabricaPonteHVeiculoGuia,
                        Factory<PresenterBase<SeletorPulverizacaoIsoBusVeiculoGuia, SessaoDoDispositivo, Void>> fabricaIsoBusVeiculoGuia,
                        Factory<PresenterBase<SeletorPulverizacaoTransistorVeiculoGuia, SessaoDoDispositivo, Void>> fabricaTransistorVeiculoGuia,
                        Factory<PresenterBase<PulverizacaoSimuladoVeiculoGuia, SessaoDoDispositivo, Void>> fabricaSimuladoVeiculoGuia
            )
            : base(bus, messageDialog, navigationController, synchronizatonContext, fabricaPonteHVeiculoNenhum, fabricaIsoBusVeiculoNenhum, fabricaTransistorVeiculoNenhum, fabricaSimuladoVeiculoNenhum, fabricaPonteHVeiculoGuia, fabricaIsoBusVeiculoGuia, fabricaTransistorVeiculoGuia, fabricaSimuladoVeiculoGuia)
        {
            // Assigned through the setter, so bindings get a change notification for BtnVoltar.
            BtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
        }

        /// <summary>
        /// Pops this model without a result value, unlike VoltarComBackButtonPressAsync in the
        /// base, which passes one.
        /// </summary>
        private async void TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        private ICommand btnVoltar;

        public ICommand BtnVoltar
        {
            get => btnVoltar;
            set
            {
                // Assigning the command already held skips the field write and the notification.
                if (Equals(btnVoltar, value)) return;
                btnVoltar = value;
                OnPropertyChanged(nameof(BtnVoltar));
            }
        }
    }
}
