/*
 * Backs a screen for the navigation-guide settings by exposing a ConfiguracaoSprayer and two
 * commands. Confirm runs that configuration's parameter-change command and then pops this screen.
 * Back only pops it, so only confirm triggers ComandoAlteraParametro.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    /// <summary>
    /// Classe para apresentacao da ViewModel de configuraçao do guia de navigacao
    /// </summary>
    public class ConfigurarGuiaDeNavegacaoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        #region Fields Commands

        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;
        #endregion Fields Commands

        #region Fields private
        /// <summary>
        /// Backing field for ConfiguracaoSprayer; the constructor assigns it through the property,
        /// so the equality guard and notification apply there too.
        /// </summary>
        ConfiguracaoSprayer configuracaoSprayer;
        #endregion Fields private

        #region Constructors

        public ConfigurarGuiaDeNavegacaoViewModel(Bus bus, ConfiguracaoSprayer configuracaoSprayer,
            MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel)
            : base(bus, messageDialog, navigationController)
        {
            ConfiguracaoSprayer = configuracaoSprayer;
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.WaitCompletion);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.WaitCompletion);
            SprayerViewModel = sprayerViewModel;
        }

        #endregion Constructors

        #region Commands
        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => comandoBtnVoltar;
        #endregion Commands

        public SprayerViewModel SprayerViewModel { get; }

        public ConfiguracaoSprayer ConfiguracaoSprayer
        {
            get => configuracaoSprayer;
            set
            {
                // The static Equals call accepts a null current or new value without throwing, and
                // skips the notification when the same instance is assigned again.
                if (Equals(configuracaoSprayer, value)) return;
                configuracaoSprayer = value;
                OnPropertyChanged(AppTypeExtensions.GetMemberName(() => ConfiguracaoSprayer));
            }
        }
        #region Methods

        /// <summary>
        /// Public, unlike TaskBtnConfirmar, so it can also be called directly; it pops without
        /// touching the configuration.
        /// </summary>
        public async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this);
        }

        private async Task TaskBtnConfirmar()
        {
            // Runs before the pop and passes a null parameter, so the command must not rely on its
            // argument; ConfiguracaoSprayer and ModeloAplicacaoControladorPulverizacao must both
            // be non-null here, or this line throws before any navigation happens.
            ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.ComandoAlteraParametro.Execute(null);
            await NavigationController.PopAsync(this);
        }

        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }

        #endregion Methods
    }
}
