/*
 * A tank-configuration screen that holds the tank capacity and alarm level as bindable values,
 * along with the injected sprayer configuration. Confirmar first executes the parameter-change
 * command of the configuration's controller model, then pops the screen; Voltar only pops it.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Traducao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    public class ConfigurarTanqueViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        /// <summary>
        /// Backing fields for the bindable values. The two floats start at 0 and are only changed
        /// through their setters.
        /// </summary>
        private float capacidadeTanque;
        private float nivelAlarme;
        private ConfiguracaoSprayer configuracaoSprayer;

        public ConfigurarTanqueViewModel(
            Bus bus,
            MessageDialog messageDialog,
            ConfiguracaoSprayer configuracaoSprayer,
            NavigationController navigationController,
            SprayerViewModel sprayerViewModel) : base(bus, messageDialog, navigationController)
        {
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);

            this.ConfiguracaoSprayer = configuracaoSprayer;
            this.SprayerViewModel = sprayerViewModel;
        }

        public float CapacidadeTanque
        {
            get => capacidadeTanque;
            set
            {
                // The comparison is exact float equality, so any different value, even a tiny one,
                // notifies.
                if (capacidadeTanque == value) return;
                capacidadeTanque = value;
                OnPropertyChanged(nameof(CapacidadeTanque));
            }
        }


        public float NivelAlarme
        {
            get => nivelAlarme;
            set
            {
                if (nivelAlarme == value) return;
                nivelAlarme = value;
                OnPropertyChanged(nameof(NivelAlarme));
            }
        }
        /// <summary>
        /// Set from the constructor and settable afterwards. Confirmar reads it at press time, so
        /// it uses whatever instance is current then.
        /// </summary>
        public ConfiguracaoSprayer ConfiguracaoSprayer
        {
            get => configuracaoSprayer;
            set
            {
                // object.Equals also treats two nulls as equal, so assigning null twice raises
                // only one notification.
                if (Equals(configuracaoSprayer, value)) return;
                configuracaoSprayer = value;
                OnPropertyChanged(nameof(ConfiguracaoSprayer));
            }
        }

        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => comandoBtnVoltar;
        
        public SprayerViewModel SprayerViewModel { get; }

        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }


        /// <summary>
        /// The parameter command runs synchronously with a null argument before the pop. If Execute
        /// throws, the screen is not popped.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.ComandoAlteraParametro.Execute(null);


            await NavigationController.PopAsync(this).WithSync();
        }

        /// <summary>
        /// Leaves without executing the parameter command.
        /// </summary>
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
