/*
 * Backs a configuration screen that holds two editable float times, a ConfiguracaoSprayer, and
 * Confirm and Back commands. Each property raises a change notice only when the new value differs
 * from the stored one. Confirm first executes ComandoAlteraParametro on the configuration's
 * ModeloAplicacaoControladorPulverizacao and then pops this view model from the navigation stack,
 * while Back only pops. The start and finish hooks complete at once, so nothing is loaded or saved
 * when the screen is entered or left.
 */
using System.Threading.Tasks;

using System.Windows.Input;
using Solribex.Aplicacao.Login.Apresentacao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;


namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    public class InerciaDoCorteDasSecoesViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        /// <summary>
        /// Both times start at 0, and the float equality in their setters means any differing value
        /// raises a notice: setting 0.5f twice notifies once.
        /// </summary>
        private float tempoAberturaSecao;
        private float tempoFechamentoSecao;
        private ConfiguracaoSprayer configuracaoSprayer;

        public InerciaDoCorteDasSecoesViewModel(Bus bus, ConfiguracaoSprayer configuracaoSprayer, MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            // Assigned through the property, so the Equals check and notice run during
            // construction too; TaskBtnConfirmar dereferences this without a null check.
            ConfiguracaoSprayer = configuracaoSprayer;

            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);

            SprayerViewModel = sprayerViewModel;
        }

        public float TempoAberturaSecao
        {
            get => tempoAberturaSecao;
            set
            {
                if (tempoAberturaSecao == value) return;
                tempoAberturaSecao = value;
                OnPropertyChanged();
            }
        }

        public float TempoFechamentoSecao
        {
            get => tempoFechamentoSecao;

            set
            {
                if (tempoFechamentoSecao == value) return;
                tempoFechamentoSecao = value;
                OnPropertyChanged();
            }
        }

        public ConfiguracaoSprayer ConfiguracaoSprayer
        {
            get => configuracaoSprayer;
            set
            {
                // The static Equals handles a null field or value without throwing; the same
                // instance, or one its type reports equal, raises nothing.
                if (Equals(configuracaoSprayer, value)) return;
                configuracaoSprayer = value;
                OnPropertyChanged();
            }
        }

        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => comandoBtnVoltar;
        public SprayerViewModel SprayerViewModel { get; }

        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        private async Task TaskBtnConfirmar()
        {
            // The controller command runs with a null parameter while this screen is still on the
            // stack; if Execute throws, the pop is never reached.
            ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.ComandoAlteraParametro.Execute(null);
            await NavigationController.PopAsync(this).WithSync();
        }

        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

    }
}
