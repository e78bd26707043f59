/*
 * A simulation-speed screen with an information button, a Confirmar button and a Voltar button.
 * The information button builds a new system-notice presenter from its factory on every press and
 * pushes it with an operator-notice input. Confirmar and Voltar both just pop this screen. The
 * simulation speed is exposed read-only and stays at the 0 set in the constructor.
 */
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Traducao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    public class ConfigurarVelocidadeSimulacaoStartViewModel : ModeloApresentacaoBase<Void, Void>
    {
        /// <summary>
        /// Called once per press of the information button. Its presenters are not cached.
        /// </summary>
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;

        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnInformacaoAvisoVelocidade;

        /// <summary>
        /// Only assigned in the constructor. The information handler below does not change it.
        /// </summary>
        private EstadosDoBotao estadoBtnInformacao;


        /// <summary>
        /// Only written in the constructor, so VelocidadeDeSimulacao always reads 0f.
        /// </summary>
        private float velocidadeDeSimulacao;

        /// <summary>
        /// Not assigned here, so it is null until something sets BtnInformativo from outside.
        /// </summary>
        private ICommand btnInformativo;


        public ConfigurarVelocidadeSimulacaoStartViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            SprayerViewModel sprayerViewModel,
            Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter) : base(bus, messageDialog, navigationController)
        {
            EstadoBtnInformacao = EstadosDoBotao.Normal;

                velocidadeDeSimulacao = 0f;

            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnInformacaoAvisoVelocidade = new SynchronizedCommand(TaskInformacaoAvisoVelocidade);

            this.SprayerViewModel = sprayerViewModel;
            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter;

        }

        /// <summary>
        /// A settable command that notifies only when the new instance differs by object.Equals.
        /// </summary>
        public ICommand BtnInformativo
        {
            get => btnInformativo;
            set
            {
                if (Equals(btnInformativo, value))
                {
                    return;
                }

                btnInformativo = value;
                OnPropertyChanged(nameof(BtnInformativo));
            }
        }
        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => comandoBtnVoltar;


        /// <summary>
        /// Has no setter, so the view cannot write the speed back.
        /// </summary>
        public float VelocidadeDeSimulacao => velocidadeDeSimulacao;

        public EstadosDoBotao EstadoBtnInformacao
        {
            get => estadoBtnInformacao;
            set
            {
                if (estadoBtnInformacao != value)
                {
                    estadoBtnInformacao = value;
                    OnPropertyChanged(nameof(EstadoBtnInformacao));
                }
            }
        }

        public ICommand BtnInformacaoAvisoVelocidade => comandoBtnInformacaoAvisoVelocidade;

        public SprayerViewModel SprayerViewModel { get; }



        /// <summary>
        /// Builds a new notice presenter each time and awaits the push. The input carries the
        /// operator-notice type, a title text and one line text. The remaining three text arguments
        /// are passed empty.
        /// </summary>
        private async Task TaskInformacaoAvisoVelocidade()
        {
            AvisoSistemaPresenter avisoSistemaPresenter = fabricaAvisoSistemaPresenter.Create();

            await NavigationController.PushAsync<ModeloApresentacaoAvisoSistema, EntradaAvisoSistema, ResultadoAvisoSistema>(
                avisoSistemaPresenter, new EntradaAvisoSistema(TipoAvisoSistema.AvisoOperador,
                    ListaTextos.AvisoVelocidadeTitulo,
                    ListaTextos.AvisoVelocidadeLinha1, "", "", "")).WithSync();
        }

        /// <summary>
        /// No setup runs when the screen starts.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Confirmar only pops this screen, the same as Voltar. No speed value is stored.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this).WithSync();
        }

        /// <summary>
        /// No work runs when the screen finishes.
        /// </summary>
        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
    }
}
