/*
 * Backs a product settings screen that acts as a hub for five sub-screens: pressure sensor, tank,
 * sections, error range and electronics address. Each hub button first sets its own state to
 * Pressionado. It then builds its sub-screen presenter from the injected factory on first use,
 * awaits the push and restores Normal. The presenter stays in a field, so later presses reuse the
 * same instance. The pressure-sensor checkbox switches that button's state between Desabilitado
 * and Normal. The screen also holds a section count offered from 1 to 12 and a controller type,
 * and confirm and back both pop it.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Traducao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao
{
    /// <summary>
    /// Classe para apresentacao da ViewModel configurar Produto
    /// </summary>
    public class ConfigurarProdutoViewModel : ModeloApresentacaoBase<Void, Void>
    {
        #region Fields Factory
        /// <summary>
        /// Each factory is called at most once, on the first press of its button, because the
        /// result is kept in the matching field below.
        /// </summary>
        private readonly Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>> fabricaConfiguracaoSensorPressaoViewModel;
        private readonly Factory<PresenterBase<ConfigurarTanqueViewModel, Void, Void>> fabricaConfigurarTanqueViewModel;
        private readonly Factory<PresenterBase<ConfigurarSecoesViewModel, Void, Void>> fabricaConfigurarSecoesViewModel;
        private readonly Factory<PresenterBase<FaixaDeErroDoComandoViewModel, Void, Void>> fabricaFaixaDeErroDoComandoViewModel;
        private readonly Factory<PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>> fabricaEnderecoDaEletronicaViewModel;
        #endregion Fields Factory

        #region Fields

        /// <summary>
        /// Null until the matching button is first pressed; afterwards the same presenter is pushed
        /// on every visit, so any state that presenter keeps carries over between visits.
        /// </summary>
        private PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void> configuracaoSensorPressaoViewModel;
        private PresenterBase<ConfigurarTanqueViewModel, Void, Void> configurarTanqueViewModel;
        private PresenterBase<ConfigurarSecoesViewModel, Void, Void> configurarSecoesViewModel;
        private PresenterBase<FaixaDeErroDoComandoViewModel, Void, Void> faixaDeErroDoComandoViewModel;
        private PresenterBase<EnderecoDaEletronicaViewModel, Void, Void> enderecoDaEletronicaViewModel;
        #endregion Fields

        #region Fields Commands

        private readonly SynchronizedCommand comandoBtnSensorDePressao;
        private readonly SynchronizedCommand comandoBtnConfigurarTanque;
        private readonly SynchronizedCommand comandoBtnConfigurarSecoes;
        private readonly SynchronizedCommand comandoBtnFaixaDeErroDoComando;
        private readonly SynchronizedCommand comandoBtnEnderecoDaEletronica;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoBtnVoltar;

        #endregion Fields Commands

        #region Fields private
        /// <summary>
        /// Button states bound by the view; the sensor button starts Desabilitado to agree with the
        /// unchecked checkbox, and the other four start Normal.
        /// </summary>
        private EstadosDoBotao estadoBtnSensorDePressao;
        private EstadosDoBotao estadoBtnTanque;
        private EstadosDoBotao estadoBtnConfigurarSecao;
        private EstadosDoBotao estadoBtnFaixaDeErro;
        private EstadosDoBotao estadoBtnEnderecoDaEletronica;
        private EnumTipoControlador tipoDeControle;
        private int quantidadeDeSecoes;
        private bool checkBoxSensorDePressao;

        #endregion Fields private

        #region Constructors

        public ConfigurarProdutoViewModel(Bus bus,
            MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel,
            Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>> fabricaConfiguracaoSensorPressaoViewModel,
            Factory<PresenterBase<ConfigurarTanqueViewModel, Void, Void>> fabricaConfigurarTanqueViewModel,
            Factory<PresenterBase<ConfigurarSecoesViewModel, Void, Void>> fabricaConfigurarSecoesViewModel,
            Factory<PresenterBase<FaixaDeErroDoComandoViewModel, Void, Void>> fabricaFaixaDeErroDoComandoViewModel,
            Factory<PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>> fabricaEnderecoDaEletronicaViewModel)
            : base(bus, messageDialog, navigationController)
        {
            SprayerViewModel = sprayerViewModel;
            this.fabricaConfiguracaoSensorPressaoViewModel = fabricaConfiguracaoSensorPressaoViewModel;
            this.fabricaConfigurarTanqueViewModel = fabricaConfigurarTanqueViewModel;
            this.fabricaConfigurarSecoesViewModel = fabricaConfigurarSecoesViewModel;
            this.fabricaFaixaDeErroDoComandoViewModel = fabricaFaixaDeErroDoComandoViewModel;
            this.fabricaEnderecoDaEletronicaViewModel = fabricaEnderecoDaEletronicaViewModel;
            // These assignments write the fields directly and bypass the setters, so no
            // notifications fire during construction. The checkbox-to-button rule is kept only
            // because the starting values agree: false with Desabilitado.
            checkBoxSensorDePressao = false;
            estadoBtnSensorDePressao = EstadosDoBotao.Desabilitado;
            estadoBtnTanque = EstadosDoBotao.Normal;
            estadoBtnConfigurarSecao = EstadosDoBotao.Normal;
            estadoBtnFaixaDeErro = EstadosDoBotao.Normal;
            estadoBtnEnderecoDaEletronica = EstadosDoBotao.Normal;
            comandoBtnSensorDePressao = new SynchronizedCommand(TaskBtnSensorDePressao, SynchronizationBehavior.WaitCompletion);
            comandoBtnConfigurarTanque = new SynchronizedCommand(TaskBtnConfigurarTanque, SynchronizationBehavior.WaitCompletion);
            comandoBtnConfigurarSecoes = new SynchronizedCommand(TaskBtnConfigurarSecoes, SynchronizationBehavior.WaitCompletion);
            comandoBtnFaixaDeErroDoComando = new SynchronizedCommand(TaskBtnFaixaDeErroDoComando, SynchronizationBehavior.WaitCompletion);
            comandoBtnEnderecoDaEletronica = new SynchronizedCommand(TaskBtnEnderecoDaEletronica, SynchronizationBehavior.WaitCompletion);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar, SynchronizationBehavior.WaitCompletion);
            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar, SynchronizationBehavior.WaitCompletion);

            ListaQuantidadeDeSecoes = new ObservableCollection<int>();
            // This local shadows the field of the same name, so the loop leaves the
            // QuantidadeDeSecoesSelecionadas backing field untouched.
            int quantidadeDeSecoes = 12;
            // Offers section counts 1 through 12 inclusive; for example the loop adds 1, 2 and so
            // on up to 12 and stops when i becomes 13.
            for (int i = 1; i <= quantidadeDeSecoes; i++)
            {
                ListaQuantidadeDeSecoes.Add(i);
            }
            // Written to the field rather than the property, so the starting controller type
            // raises no change notification.
            tipoDeControle = EnumTipoControlador.ComandoSemRetornoCalibrado;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Replacing the collection through this setter raises no notification; to update a bound
        /// view, change the items of the existing instance instead.
        /// </summary>
        public ObservableCollection<int> ListaQuantidadeDeSecoes
        {
            get; set;
        }

        public int QuantidadeDeSecoesSelecionadas
        {
            get
            {
                return quantidadeDeSecoes;
            }
            set
            {
                // An equal assignment returns early, so rebinding the same count does not notify
                // the view.
                if(quantidadeDeSecoes == value) return;

                quantidadeDeSecoes = value;
                OnPropertyChanged(nameof(QuantidadeDeSecoesSelecionadas));
            }
        }

        public EnumTipoControlador TipoDeControleSelecionado 
        {
            get
            {
                return tipoDeControle;
            }
            set
            {
                if (tipoDeControle == value) return;
                tipoDeControle = value;
                // Uses nameof, so renaming the property keeps the notification name in step.
                OnPropertyChanged(nameof(TipoDeControleSelecionado));
            }
        }

        #region Properties Navigation
        public bool CheckBoxSensorDePressao
        {
            get
            {
                return checkBoxSensorDePressao;
            }
            set
            {
                // Only an actual change updates the flag, notifies and recomputes the button
                // state. Assigning the same value leaves EstadoBtnSensorDePressao as it is, even
                // if another path has changed it.
                if (value != checkBoxSensorDePressao)
                {
                    checkBoxSensorDePressao = value;
                    OnPropertyChanged(nameof(CheckBoxSensorDePressao));
                    // For example, checking the box moves the sensor button from Desabilitado to
                    // Normal, and unchecking it moves the button back to Desabilitado.
                    if (!checkBoxSensorDePressao)
                    {
                        EstadoBtnSensorDePressao = EstadosDoBotao.Desabilitado;
                    }
                    else
                    {
                        EstadoBtnSensorDePressao = EstadosDoBotao.Normal;
                    }
                }
            }
        }
        #endregion

        #endregion Properties

        #region Commands

        public ICommand BtnSensorDePressao => comandoBtnSensorDePressao;
        public ICommand BtnConfigurarTanque => comandoBtnConfigurarTanque;
        public ICommand BtnConfigurarSecoes => comandoBtnConfigurarSecoes;
        public ICommand BtnFaixaDeErroDoComando => comandoBtnFaixaDeErroDoComando;

        public ICommand BtnEnderecoDaEletronica => comandoBtnEnderecoDaEletronica;

        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => comandoBtnVoltar;

        #endregion Commands

        #region Properties Navigation
        public EstadosDoBotao EstadoBtnSensorDePressao
        {
            get { return estadoBtnSensorDePressao; }
            set
            {
                // Like the other button-state setters below, only an actual change reaches the
                // view; a repeated value is ignored.
                if (estadoBtnSensorDePressao != value)
                {
                    estadoBtnSensorDePressao = value;
                    OnPropertyChanged(nameof(EstadoBtnSensorDePressao));
                }
            }
        }
        public EstadosDoBotao EstadoBtnTanque
        {
            get { return estadoBtnTanque; }
            set
            {
                if (estadoBtnTanque != value)
                {
                    estadoBtnTanque = value;
                    OnPropertyChanged(nameof(EstadoBtnTanque));
                }
            }
        }
        public EstadosDoBotao EstadoBtnConfigurarSecao
        {
            get { return estadoBtnConfigurarSecao; }
            set
            {
                if (estadoBtnConfigurarSecao != value)
                {
                    estadoBtnConfigurarSecao = value;
                    OnPropertyChanged(nameof(EstadoBtnConfigurarSecao));
                }
            }
        }
        public EstadosDoBotao EstadoBtnFaixaDeErro
        {
            get { return estadoBtnFaixaDeErro; }
            set
            {
                if (estadoBtnFaixaDeErro != value)
                {
                    estadoBtnFaixaDeErro = value;
                    OnPropertyChanged(nameof(EstadoBtnFaixaDeErro));
                }
            }
        }

        public EstadosDoBotao EstadoBtnEnderecoDaEletronica
        {
            get { return estadoBtnEnderecoDaEletronica; }
            set
            {
                if (estadoBtnEnderecoDaEletronica != value)
                {
                    estadoBtnEnderecoDaEletronica = value;
                    OnPropertyChanged(nameof(EstadoBtnEnderecoDaEletronica));
                }
            }
        }
        #endregion

        public SprayerViewModel SprayerViewModel { get; }

        #region Methods
        /// <summary>
        /// Pops this hub without forwarding the section count, controller type or checkbox; the
        /// cached sub-screen presenters remain in their fields.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await NavigationController.PopAsync(this);
        }
        private async Task TaskBtnVoltar()
        {
            await NavigationController.PopAsync(this);
        }
        private async Task TaskBtnSensorDePressao()
        {
            // Marked pressed before the first Create and the push, so the view shows feedback for
            // the whole navigation, including the first-time creation.
            EstadoBtnSensorDePressao = EstadosDoBotao.Pressionado;

            // First press builds the sensor presenter; every later press skips this and pushes the
            // cached instance.
            if (configuracaoSensorPressaoViewModel == null)
            {
                configuracaoSensorPressaoViewModel = fabricaConfiguracaoSensorPressaoViewModel.Create();
            }

            // ConfigureAwait(true) resumes on the captured synchronization context, so the state
            // reset after the push raises its notification on the same context as the press.
            await NavigationController.PushAsync(configuracaoSensorPressaoViewModel).ConfigureAwait(true);
            // Reached only after the push completes; if the push throws, this line is skipped and
            // the button stays Pressionado.
            EstadoBtnSensorDePressao = EstadosDoBotao.Normal;
        }
        private async Task TaskBtnConfigurarTanque()
        {
            // Pressed state is set before navigation starts, so it covers the lazy creation as
            // well as the push.
            EstadoBtnTanque = EstadosDoBotao.Pressionado;


            // Lazy creation: the first press builds the tank presenter, and later presses push the
            // same instance again.
            if (configurarTanqueViewModel == null)
            {
                configurarTanqueViewModel = fabricaConfigurarTanqueViewModel.Create();
            }

            await NavigationController.PushAsync(configurarTanqueViewModel).ConfigureAwait(true);

            // Restored only after the awaited push finishes; an exception from the push leaves the
            // tank button Pressionado.
            EstadoBtnTanque = EstadosDoBotao.Normal;
        }

        private async Task TaskBtnConfigurarSecoes()
        {
            // Same sequence as the other hub buttons: press state, lazy creation, awaited push,
            // then Normal.
            EstadoBtnConfigurarSecao = EstadosDoBotao.Pressionado;

            if (configurarSecoesViewModel == null)
            {
                configurarSecoesViewModel = fabricaConfigurarSecoesViewModel.Create();
            }

            // Resuming on the captured context keeps the following state change on the context
            // where the command started.
            await NavigationController.PushAsync(configurarSecoesViewModel).ConfigureAwait(true);

            EstadoBtnConfigurarSecao = EstadosDoBotao.Normal;
        }
        private async Task TaskBtnFaixaDeErroDoComando()
        {
            // Marks the error-range button pressed for the length of the navigation, including the
            // first-time factory call.
            EstadoBtnFaixaDeErro = EstadosDoBotao.Pressionado;

            if (faixaDeErroDoComandoViewModel == null)
            {
                // Built once and kept, so the error-range screen is the same instance on every
                // visit.
                faixaDeErroDoComandoViewModel = fabricaFaixaDeErroDoComandoViewModel.Create();
            }

            await NavigationController.PushAsync(faixaDeErroDoComandoViewModel).ConfigureAwait(true);

            EstadoBtnFaixaDeErro = EstadosDoBotao.Normal;
        }
        private async Task TaskBtnEnderecoDaEletronica()
        {
            // Marks the address button pressed until the awaited push below has finished.
            EstadoBtnEnderecoDaEletronica = EstadosDoBotao.Pressionado;

            if (enderecoDaEletronicaViewModel == null)
            {
                // Created on first use only; later presses reuse this presenter.
                enderecoDaEletronicaViewModel = fabricaEnderecoDaEletronicaViewModel.Create();
            }

            await NavigationController.PushAsync(enderecoDaEletronicaViewModel).ConfigureAwait(true);

            // Reached only when the push completes without throwing; otherwise the button keeps
            // the Pressionado state.
            EstadoBtnEnderecoDaEletronica = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// No startup work: the constructor prepares the initial state, and the child presenters
        /// are created on demand.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// Nothing is released on finish, so the cached child presenters stay referenced by this
        /// instance.
        /// </summary>
        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
        #endregion Methods
    }
}
