/*
 * Shows the sprayer's pressure sensor settings screen and leads on to the electronics address
 * screen. The address button builds that screen's presenter once through the factory and then
 * reuses it on later presses. It marks the button pressed until the push completes. Confirm and
 * back both just leave the screen.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    public class ConfiguracaoSensorPressaoViewModel : ModeloApresentacaoBase<Void, Void>
    {        
        private readonly Factory<PresenterBase<ConfiguracaoEnderecoSensorDePressaoViewModel, Void, Void>> fabricaConfiguracaoEnderecoSensorDePressaoViewModel;
        /// <summary>
        /// Null until the first address button press, then kept so later presses push the same
        /// presenter.
        /// </summary>
        private PresenterBase<ConfiguracaoEnderecoSensorDePressaoViewModel, Void, Void> configuracaoEnderecoSensorDePressaoViewModel;        
        private readonly SynchronizedCommand comandoBtnEnderecoDaEletronica;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        /// <summary>
        /// Bound state of the address button, set to pressed for the length of the push.
        /// </summary>
        private EstadosDoBotao estadoBtnEnderecoDaEletronica;

        public ConfiguracaoSensorPressaoViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            SprayerViewModel sprayerViewModel,
            Factory<PresenterBase<ConfiguracaoEnderecoSensorDePressaoViewModel, Void, Void>> fabricaConfiguracaoEnderecoSensorDePressaoViewModel)
            : base(bus, messageDialog, navigationController)
        {
            // Kept as given and exposed unchanged to the view.
            SprayerViewModel = sprayerViewModel;            
            this.fabricaConfiguracaoEnderecoSensorDePressaoViewModel = fabricaConfiguracaoEnderecoSensorDePressaoViewModel;
            comandoBtnEnderecoDaEletronica = new SynchronizedCommand(TaskBtnEnderecoDaEletronica);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);            
        }

        public ICommand BtnEnderecoDaEletronica => comandoBtnEnderecoDaEletronica; 
        public ICommand BtnConfirmar => comandoBtnConfirmar;   
        public ICommand BtnVoltar => comandoBtnVoltar; 

        public EstadosDoBotao EstadoBtnEnderecoDaEletronica {
            get => estadoBtnEnderecoDaEletronica;
            set {
                // Returning on an equal state avoids a redundant PropertyChanged.
                if (estadoBtnEnderecoDaEletronica == value) return;
                estadoBtnEnderecoDaEletronica = value;
                OnPropertyChanged();
            }
        }

        public SprayerViewModel SprayerViewModel { get; }
        
        public async Task TaskBtnEnderecoDaEletronica()
        {                  
            // Set before the push so the button shows as pressed while the address screen is open.
            EstadoBtnEnderecoDaEletronica = EstadosDoBotao.Pressionado;                     
                          
            if(configuracaoEnderecoSensorDePressaoViewModel == null)
            {
                configuracaoEnderecoSensorDePressaoViewModel = fabricaConfiguracaoEnderecoSensorDePressaoViewModel.Create();
            }
            // ConfigureAwait(true) resumes on the captured context, so the state reset below
            // raises PropertyChanged there.
            await NavigationController.PushAsync(configuracaoEnderecoSensorDePressaoViewModel).ConfigureAwait(true);
            
            // Reached only after PushAsync completes; if it throws, the state stays pressed.
            EstadoBtnEnderecoDaEletronica = EstadosDoBotao.Normal;
        }

        protected override Task OnRunStarting(Void input) => Task.CompletedTask;

        /// <summary>
        /// Same as back: nothing is saved here, and the screen is only popped.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {                         
            await NavigationController.PopAsync(this).WithSync();
        }

          private async Task TaskBtnVoltar()
        {                         
            await NavigationController.PopAsync(this).WithSync();
        }       

        protected override Task OnRunFinishing() => Task.CompletedTask;
    }
}
