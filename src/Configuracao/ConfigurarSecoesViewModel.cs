/*
 * A section-configuration screen that offers four buttons, each opening a sub-screen, plus
 * Confirmar and Voltar buttons that pop this screen. Each sub-screen presenter is built from its
 * factory on the first press and kept in a field, so later presses push the same instance again.
 * Button states are bindable properties that raise change notifications. A handler sets its button
 * to Pressionado before navigating and back to Normal once the awaited push returns. The
 * central-section offset button starts Desabilitado and follows the
 * CheckBoxDeslocamentoSecaoCentral property: it is disabled while the box is false and Normal
 * while it is true.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Traducao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;



namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    public class ConfigurarSecoesViewModel : ModeloApresentacaoBase<Void, Void>
    {
        /// <summary>
        /// Factories for the four sub-screen presenters. Each is called at most once per screen
        /// instance, on the first press of its button, because the result is cached in the matching
        /// field below.
        /// </summary>
        private readonly Factory<PresenterBase<LarguraDasSecoesViewModel, Void, Void>> fabricaLarguraDasSecoesViewModel;
        private readonly Factory<PresenterBase<DistanciaEntreGpsEaAplicacaoViewModel, Void, Void>>
            fabricaDistanciaEntreGpsEaAplicacaoViewModel;

        private readonly Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>>
            fabricaInerciaDoCorteDasSecoesViewModel;

        private readonly Factory<PresenterBase<DistanciaEntreGpsEaSecaoCentralViewModel, Void, Void>>
            fabricaDistanciaEntreGpsEaSecaoCentralViewModel;

        /// <summary>
        /// Cached sub-screen presenters, null until their button is first pressed. The same
        /// instance is then pushed on every later press, so any state it holds carries over between
        /// visits.
        /// </summary>
        private PresenterBase<LarguraDasSecoesViewModel, Void, Void> larguraDasSecoesViewModel;
        private PresenterBase<DistanciaEntreGpsEaAplicacaoViewModel, Void, Void> distanciaEntreGpsEaAplicacaoViewModel;
        private PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void> inerciaDoCorteDasSecoesViewModel;
        private PresenterBase<DistanciaEntreGpsEaSecaoCentralViewModel, Void, Void> distanciaEntreGpsEaSecaoCentralViewModel;

        /// <summary>
        /// Each command wraps one of the async handlers below and is exposed to the view through a
        /// read-only ICommand property.
        /// </summary>
        private readonly SynchronizedCommand comandoBtnLarguraDasSecoes;
        private readonly SynchronizedCommand comandoBtnDistanciaEntreOGpsEAAplicacao;
        private readonly SynchronizedCommand comandoBtnInerciaDoCorteDeSecao;
        private readonly SynchronizedCommand comandoBtnDeslocamentoDaSecaoCentral;
        private readonly SynchronizedCommand comandoBtnAviso;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        /// <summary>
        /// Backing fields for the bindable button states. They are only written through the
        /// properties, so every real change raises a notification.
        /// </summary>
        private EstadosDoBotao estadoBtnLarguraDasSecoes;
        private EstadosDoBotao estadoBtnDistanciaEntreOGpsEAAplicacao;
        private EstadosDoBotao estadoBtnInerciaDoCoroteDeSecao;
        private EstadosDoBotao estadoBtnDeslocamentoDaSecaoCentral;
        private EstadosDoBotao estadoBtnAviso;

        /// <summary>
        /// Backing field for the checkbox that gates the central-section offset button.
        /// </summary>
        private bool checkBoxDeslocamentoSecaoCentral;

        public ConfigurarSecoesViewModel(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            SprayerViewModel sprayerViewModel,
            Factory<PresenterBase<LarguraDasSecoesViewModel, Void, Void>> fabricaLarguraDasSecoesViewModel,
            Factory<PresenterBase<DistanciaEntreGpsEaAplicacaoViewModel, Void, Void>>
                fabricaDistanciaEntreGpsEaAplicacaoViewModel,
            Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>>
                fabricaInerciaDoCorteDasSecoesViewModel,
            Factory<PresenterBase<DistanciaEntreGpsEaSecaoCentralViewModel, Void, Void>>
                fabricaDistanciaEntreGpsEaSecaoCentralViewModel) : base(bus, messageDialog, navigationController)
        {
            SprayerViewModel = sprayerViewModel;
            this.fabricaLarguraDasSecoesViewModel = fabricaLarguraDasSecoesViewModel;
            this.fabricaDistanciaEntreGpsEaAplicacaoViewModel = fabricaDistanciaEntreGpsEaAplicacaoViewModel;
            this.fabricaInerciaDoCorteDasSecoesViewModel = fabricaInerciaDoCorteDasSecoesViewModel;
            this.fabricaDistanciaEntreGpsEaSecaoCentralViewModel = fabricaDistanciaEntreGpsEaSecaoCentralViewModel;


            // These start values keep the rule that the offset button is disabled while the
            // checkbox is false. The assignments go through the properties, so they also raise
            // change notifications.
            checkBoxDeslocamentoSecaoCentral = false;

            EstadoBtnLarguraDasSecoes = EstadosDoBotao.Normal;
            EstadoBtnDistanciaEntreOGpsEAAplicacao = EstadosDoBotao.Normal;
            EstadoBtnInerciaDoCoroteDeSecao = EstadosDoBotao.Normal;
            EstadoBtnDeslocamentoDaSecaoCentral = EstadosDoBotao.Desabilitado;
            EstadoBtnAviso = EstadosDoBotao.Normal;

            // The commands are created after the states are set, so no handler can run against
            // unset states.
            comandoBtnLarguraDasSecoes = new SynchronizedCommand(TaskBtnLarguraDasSecoes);
            comandoBtnDistanciaEntreOGpsEAAplicacao = new SynchronizedCommand(TaskBtnDistanciaEntreOGpsEAAplicacao);
            comandoBtnInerciaDoCorteDeSecao = new SynchronizedCommand(TaskBtnInerciaDoCorteDeSecao);
            comandoBtnDeslocamentoDaSecaoCentral = new SynchronizedCommand(TaskBtnDeslocamentoDaSecaoCentral);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnAviso = new SynchronizedCommand(TaskBtnAviso);

            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);

        }


        /// <summary>
        /// Only a real change acts. The setter first notifies about the checkbox itself and then
        /// updates the offset button. For example, going from false to true sets it Normal, going
        /// from true to false sets it Desabilitado, and assigning the current value again does
        /// nothing.
        /// </summary>
        public bool CheckBoxDeslocamentoSecaoCentral
        {
            get => checkBoxDeslocamentoSecaoCentral;
            set
            {
                if (value != checkBoxDeslocamentoSecaoCentral)
                {
                    checkBoxDeslocamentoSecaoCentral = value;
                    OnPropertyChanged(nameof(CheckBoxDeslocamentoSecaoCentral));

                    if (!checkBoxDeslocamentoSecaoCentral)
                    {
                        EstadoBtnDeslocamentoDaSecaoCentral = EstadosDoBotao.Desabilitado;
                    }
                    else
                    {
                        EstadoBtnDeslocamentoDaSecaoCentral = EstadosDoBotao.Normal;
                    }
                }
            }
        }


        /// <summary>
        /// Command properties for binding. Each returns the instance created in the constructor.
        /// </summary>
        public ICommand BtnLarguraDasSecoes => comandoBtnLarguraDasSecoes;

        public ICommand BtnDistanciaEntreOGpsEAAplicacao => comandoBtnDistanciaEntreOGpsEAAplicacao;

        public ICommand BtnInerciaDoCorteDeSecao => comandoBtnInerciaDoCorteDeSecao;

        public ICommand BtnDeslocamentoDaSecaoCentral => comandoBtnDeslocamentoDaSecaoCentral;

        public ICommand BtnAviso => comandoBtnAviso;


        public ICommand BtnConfirmar => comandoBtnConfirmar;

        public ICommand BtnVoltar => comandoBtnVoltar;


        /// <summary>
        /// Every state property follows the same pattern: assign and notify only when the value
        /// differs, so assigning the same value again raises no event.
        /// </summary>
        public EstadosDoBotao EstadoBtnLarguraDasSecoes
        {
            get => estadoBtnLarguraDasSecoes;
            set
            {
                if (estadoBtnLarguraDasSecoes != value)
                {
                    estadoBtnLarguraDasSecoes = value;
                    OnPropertyChanged(nameof(EstadoBtnLarguraDasSecoes));
                }
            }
        }
        public EstadosDoBotao EstadoBtnDistanciaEntreOGpsEAAplicacao
        {
            get => estadoBtnDistanciaEntreOGpsEAAplicacao;
            set
            {
                if (estadoBtnDistanciaEntreOGpsEAAplicacao != value)
                {
                    estadoBtnDistanciaEntreOGpsEAAplicacao = value;
                    OnPropertyChanged(nameof(EstadoBtnDistanciaEntreOGpsEAAplicacao));
                }
            }
        }

        public EstadosDoBotao EstadoBtnInerciaDoCoroteDeSecao
        {
            get => estadoBtnInerciaDoCoroteDeSecao;
            set
            {
                if (estadoBtnInerciaDoCoroteDeSecao != value)
                {
                    estadoBtnInerciaDoCoroteDeSecao = value;
                    OnPropertyChanged(nameof(EstadoBtnInerciaDoCoroteDeSecao));
                }
            }
        }

        public EstadosDoBotao EstadoBtnDeslocamentoDaSecaoCentral
        {
            get => estadoBtnDeslocamentoDaSecaoCentral;
            set
            {
                if (estadoBtnDeslocamentoDaSecaoCentral != value)
                {
                    estadoBtnDeslocamentoDaSecaoCentral = value;
                    OnPropertyChanged(nameof(EstadoBtnDeslocamentoDaSecaoCentral));
                }
            }
        }

        public EstadosDoBotao EstadoBtnAviso
        {
            get => estadoBtnAviso;
            set
            {
                if (estadoBtnAviso != value)
                {
                    estadoBtnAviso = value;
                    OnPropertyChanged(nameof(EstadoBtnAviso));
                }
            }
        }


        /// <summary>
        /// Set once from the constructor and exposed for binding only. Nothing in this class reads
        /// it.
        /// </summary>
        public SprayerViewModel SprayerViewModel { get; }


        /// <summary>
        /// Marks the button pressed, creates the presenter on first use, then pushes it.
        /// </summary>
        public async Task TaskBtnLarguraDasSecoes()
        {
            EstadoBtnLarguraDasSecoes = EstadosDoBotao.Pressionado;

            if (larguraDasSecoesViewModel == null)
            {
                larguraDasSecoesViewModel = fabricaLarguraDasSecoesViewModel.Create();
            }

            // Normal is restored only after the awaited push returns. If the push throws, the
            // reset is skipped and the button stays Pressionado.
            await NavigationController.PushAsync<LarguraDasSecoesViewModel>(larguraDasSecoesViewModel);
            EstadoBtnLarguraDasSecoes = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// Same pattern as the section-width handler, but for the GPS-to-application distance
        /// screen.
        /// </summary>
        public async Task TaskBtnDistanciaEntreOGpsEAAplicacao()
        {
            EstadoBtnDistanciaEntreOGpsEAAplicacao = EstadosDoBotao.Pressionado;

            if (distanciaEntreGpsEaAplicacaoViewModel == null)
            {
                distanciaEntreGpsEaAplicacaoViewModel = fabricaDistanciaEntreGpsEaAplicacaoViewModel.Create();
            }

            await NavigationController.PushAsync<DistanciaEntreGpsEaAplicacaoViewModel>(
                distanciaEntreGpsEaAplicacaoViewModel);
            EstadoBtnDistanciaEntreOGpsEAAplicacao = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// Same pattern, for the section-cut inertia screen. It drives the state property spelled
        /// EstadoBtnInerciaDoCoroteDeSecao.
        /// </summary>
        public async Task TaskBtnInerciaDoCorteDeSecao()
        {
            EstadoBtnInerciaDoCoroteDeSecao = EstadosDoBotao.Pressionado;

            if (inerciaDoCorteDasSecoesViewModel == null)
            {
                inerciaDoCorteDasSecoesViewModel = fabricaInerciaDoCorteDasSecoesViewModel.Create();
            }

            await NavigationController.PushAsync<InerciaDoCorteDasSecoesViewModel>(inerciaDoCorteDasSecoesViewModel);
            EstadoBtnInerciaDoCoroteDeSecao = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// Same pattern, for the GPS-to-central-section distance screen. When the push returns, the
        /// button is set to Normal whatever the checkbox holds at that moment.
        /// </summary>
        public async Task TaskBtnDeslocamentoDaSecaoCentral()
        {
            EstadoBtnDeslocamentoDaSecaoCentral = EstadosDoBotao.Pressionado;

            if (distanciaEntreGpsEaSecaoCentralViewModel == null)
            {
                distanciaEntreGpsEaSecaoCentralViewModel = fabricaDistanciaEntreGpsEaSecaoCentralViewModel.Create();
            }

            await NavigationController.PushAsync<DistanciaEntreGpsEaSecaoCentralViewModel>(
                distanciaEntreGpsEaSecaoCentralViewModel);
            EstadoBtnDeslocamentoDaSecaoCentral = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// Gives the button visual feedback only: it stays Pressionado for 200 ms, then returns to
        /// Normal, with no navigation.
        /// </summary>
        private async Task TaskBtnAviso()
        {
            EstadoBtnAviso = EstadosDoBotao.Pressionado;
            await Task.Delay(200);
            EstadoBtnAviso = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// No setup runs when the screen starts.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Confirmar only pops this screen, exactly as Voltar does below. No values are written
        /// here.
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
