/*
 * Backs a screen that shows a fixed table of electronics addresses, grouped by command, sensor and
 * actuator rows, and links to several configuration screens. The constructor fills the number
 * lists and the table and wraps each handler in a SynchronizedCommand that the bound command
 * properties expose. Most handlers create their target presenter from a factory on first use, keep
 * it in a field, and push that same instance on every later call. The warning popup is instead
 * built fresh on every call. Confirm and Back both pop this presenter.
 */
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Traducao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao
{
    /// <summary>
    /// Takes no input and returns no result, as both type arguments of the base are Void, so
    /// callers push it only for its side effects on navigation.
    /// </summary>
    public class EnderecoDaEletronicaViewModel : ModeloApresentacaoBase<Void, Void>
    {
        /// <summary>
        /// Read-only views of the command fields for binding; each returns the instance built in
        /// the constructor, so the bound object never changes for the life of the view model.
        /// </summary>
        public ICommand InerciaDoCorteDasSecoes => this.comandoInerciaDoCorteDasSecoes;
        public ICommand InerciaDoCorteDeSecaoAtuador => this.comandoInerciaDoCorteDeSecaoAtuador;
        public ICommand ConfiguracaoDeEnderecoAtuador => this.comandoConfiguracaoDeEnderecoAtuador;

        public ICommand ConfiguracaoAvancadaDeControle => this.comandoConfiguracaoAvancadaDeControle;
        public ICommand ConfiguracaoDeEnderecoDoComando => this.comandoConfiguracaoDeEnderecoDoComando;
        public ICommand PulsosFluxometroDoComando => this.comandoPulsosFluxometroDoComando;        
        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => this.comandoBtnVoltar;
        public ICommand ConfiguracaoAvancadaMotor => this.comandoBtnConfiguracaoAvancadaMotor;
        public ICommand ConfiguracaoCorte => this.comandoBtnConfiguracaoCorte;
        public ICommand ConfiguracaoEnderecoSensorDePressao => this.comandoConfiguracaoEnderecoSensorDePressao;
        public ICommand ConfiguracaoSensorPressao => this.comandoConfiguracaoSensorPressao;
        public ICommand AvisoZerarSensorPressaoPopUp => this.comandoAvisoZerarSensorPressaoPopUp;

        /// <summary>
        /// Each factory below pairs with a presenter field of the same view model type; the factory
        /// is called only while that field is still null.
        /// </summary>
        private readonly Factory<PresenterBase<ConfiguracaoEnderecoSensorDePressaoViewModel, Void, Void>>
            fabricaConfiguracaoEnderecoSensorDePressao;
        private readonly Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>>
            fabricaConfiguracaoSensorPressao;
        private readonly Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeControle;
        private readonly Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComando;
        private readonly Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComando;
        /// <summary>
        /// Cached child presenters, null until their command first runs; after that the same
        /// presenter is pushed again rather than a new one, so any state it holds survives between
        /// visits.
        /// </summary>
        private PresenterBase<ConfiguracaoEnderecoSensorDePressaoViewModel, Void, Void> configuracaoEnderecoSensorDePressao;
        private PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void> configuracaoSensorPressao;
        private PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void> configuracaoAvancadaDeControle;
        private PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void> configuracaoDeEnderecoDoComando;
        private PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void> pulsosFluxometroDoComando;
        private readonly Factory<PresenterBase<ConfiguracaoDeEnderecoAtuadorViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoAtuador;
        private PresenterBase<InerciaDoCorteDeSecaoAtuadorViewModel, Void, Void> inerciaDoCorteDeSecaoAtuador;
        private PresenterBase<ConfiguracaoDeEnderecoAtuadorViewModel, Void, Void> configuracaoDeEnderecoAtuador;
        private PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void> inerciaDoCorteDasSecoes;
        private readonly Factory<PresenterBase<InerciaDoCorteDeSecaoAtuadorViewModel, Void, Void>> fabricaInerciaDoCorteDeSecaoAtuador;
        private readonly Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>> fabricaInerciaDoCorteDasSecoes;
        /// <summary>
        /// One command per handler, all assigned once in the constructor and never replaced.
        /// </summary>
        private readonly SynchronizedCommand comandoConfiguracaoAvancadaDeControle;
        private readonly SynchronizedCommand comandoConfiguracaoDeEnderecoDoComando;
        private readonly SynchronizedCommand comandoPulsosFluxometroDoComando;
        private readonly SynchronizedCommand comandoBtnConfiguracaoAvancadaMotor;
        private readonly SynchronizedCommand comandoBtnConfiguracaoCorte;
        private readonly SynchronizedCommand comandoInerciaDoCorteDeSecaoAtuador;
        private readonly SynchronizedCommand comandoConfiguracaoDeEnderecoAtuador;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        private readonly SynchronizedCommand comandoConfiguracaoEnderecoSensorDePressao;
        private readonly SynchronizedCommand comandoConfiguracaoSensorPressao;
        private readonly SynchronizedCommand comandoAvisoZerarSensorPressaoPopUp;
        /// <summary>
        /// Nullable backing for Produto; null means never set, and the getter reports it as 0.
        /// </summary>
        private int? produto;

        private readonly SynchronizedCommand comandoInerciaDoCorteDasSecoes;

        /// <summary>
        /// Has no cached presenter field, because the popup handler creates a new presenter on
        /// every run.
        /// </summary>
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;

        /// <summary>
        /// Backing field for EnderecamentoAutomatico; it starts null and changes only through that
        /// property's setter.
        /// </summary>
        private ICommand enderecamentoAutomatico;
        private ObservableCollection<int> comandos;
        private ObservableCollection<int> sensores;
        private ObservableCollection<int> secoes;
        private ObservableCollection<int> atuadores;
        /// <summary>
        /// Rows of the address table, filled once in the constructor.
        /// </summary>
        private ObservableCollection<EnderecoEletronica> listaDeEnderecoEletronica;

        /// <summary>
        /// Stores the factories, builds the commands, then fills the lists and the table; all of it
        /// runs before any binding can fire a command.
        /// </summary>
        public EnderecoDaEletronicaViewModel(Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController,
            SprayerViewModel sprayerViewModel,
            Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>> fabricaInerciaDoCorteDasSecoes,
            Factory<PresenterBase<InerciaDoCorteDeSecaoAtuadorViewModel, Void, Void>>
                fabricaInerciaDoCorteDeSecaoAtuador,
            Factory<PresenterBase<ConfiguracaoDeEnderecoAtuadorViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoAtuador, 
            Factory<PresenterBase<ConfiguracaoAvancadaDeControleViewModel, Void, Void>> fabricaConfiguracaoAvancadaDeControle, 
            Factory<PresenterBase<ConfiguracaoDeEnderecoDoComandoViewModel, Void, Void>> fabricaConfiguracaoDeEnderecoDoComando, 
            Factory<PresenterBase<PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComando, 
            Factory<PresenterBase<ConfiguracaoEnderecoSensorDePressaoViewModel, Void, Void>> fabricaConfiguracaoEnderecoSensorDePressao, 
            Factory<PresenterBase<ConfiguracaoSensorPressaoViewModel, Void, Void>> fabricaConfiguracaoSensorPressao,
            Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter) : base(bus, messageDialog, navigationController)
        {
            this.SprayerViewModel = sprayerViewModel;
            this.fabricaInerciaDoCorteDasSecoes = fabricaInerciaDoCorteDasSecoes;
            this.fabricaConfiguracaoEnderecoSensorDePressao = fabricaConfiguracaoEnderecoSensorDePressao;
            this.fabricaConfiguracaoSensorPressao = fabricaConfiguracaoSensorPressao;
            this.fabricaInerciaDoCorteDeSecaoAtuador = fabricaInerciaDoCorteDeSecaoAtuador;
            this.fabricaConfiguracaoDeEnderecoAtuador = fabricaConfiguracaoDeEnderecoAtuador;
            this.fabricaConfiguracaoAvancadaDeControle = fabricaConfiguracaoAvancadaDeControle;
            this.fabricaConfiguracaoDeEnderecoDoComando = fabricaConfiguracaoDeEnderecoDoComando;
            this.fabricaPulsosFluxometroDoComando = fabricaPulsosFluxometroDoComando;

            // Only this factory is checked here; a null value for any other factory is stored as
            // is and surfaces as a NullReferenceException when its command first runs.
            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter ?? throw new ArgumentNullException(nameof(fabricaAvisoSistemaPresenter));
            // Assigned through the public setters, so each raises PropertyChanged; the backing
            // field is still null, so the equality check never short-circuits here.
            Comandos = new ObservableCollection<int>();
            Sensores = new ObservableCollection<int>();
            Secoes = new ObservableCollection<int>();
            Atuadores = new ObservableCollection<int>();
            // Each command wraps a method group; the motor and cut handlers take an object
            // parameter, so their commands receive the binding's command parameter.
            this.comandoInerciaDoCorteDeSecaoAtuador =
                new SynchronizedCommand(TaskInerciaDoCorteDeSecaoAtuador);
            this.comandoConfiguracaoDeEnderecoAtuador = 
                new SynchronizedCommand(TaskConfiguracaoDeEnderecoAtuador);
            this.comandoBtnConfiguracaoAvancadaMotor =
                new SynchronizedCommand(TaskBtnConfiguracaoAvancadaMotor);
            this.comandoBtnConfiguracaoCorte =
                new SynchronizedCommand(TaskBtnConfiguracaoCorte);
            this.comandoBtnVoltar =
                new SynchronizedCommand(TaskBtnVoltar);
            this.comandoBtnConfirmar =
                new SynchronizedCommand(TaskBtnConfirmar);
            this.comandoInerciaDoCorteDasSecoes =
                new SynchronizedCommand(TaskInerciaDoCorteDasSecoes);
            this.comandoConfiguracaoAvancadaDeControle = new SynchronizedCommand(TaskConfiguracaoAvancadaDeControle);
            this.comandoConfiguracaoDeEnderecoDoComando = new SynchronizedCommand(TaskConfiguracaoDeEnderecoDoComando);
            this.comandoPulsosFluxometroDoComando = new SynchronizedCommand(TaskPulsosFluxometroDoComando);
            this.comandoConfiguracaoEnderecoSensorDePressao = new SynchronizedCommand(TaskConfiguracaoEnderecoSensorDePressao);
            this.comandoConfiguracaoSensorPressao = new SynchronizedCommand(TaskConfiguracaoSensorPressao);
            this.comandoAvisoZerarSensorPressaoPopUp = new SynchronizedCommand(TaskAvisoZerarSensorPressaoPopUp);

            // Twelve actuator numbers, one for each of the twelve actuator rows added to the table
            // below.
            for (var i = 1; i <= 12; i++)
            {
                Atuadores.Add(i);
            }
            // Section numbers 1 to 3.
            for (var i = 1; i <= 3; i++)
            {                
                Secoes.Add(i);
            }

            // Four commands and four sensors, 1 to 4, matching the blocks of the address table.
            // Both collections are filled in the same pass and keep the same length.
            for (var i = 1; i <= 4; i++)
            {
                Comandos.Add(i);
                Sensores.Add(i);
            }

            // The table is built in a fixed order that the view shows as is: four blocks, each
            // with one Comando, one Sensor and three Atuador rows, 20 rows in all.
            this.ListaDeEnderecoEletronica = new ObservableCollection<EnderecoEletronica>();

            // Within each block only the display name changes between blocks; the other three
            // values of each row kind repeat unchanged.
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Comando", "Comando 1", "GRV: 326497", "248", "Cabo 2" ));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Sensor", "Sensor 1", "GRV: 648924", "854", "Cabo 6"));

            // Actuator numbering runs on across blocks: block k holds actuators 3k-2 to 3k, so
            // block 2 holds Atuador 4, 5 and 6.
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 1", "TRC: 659442", "576", "Cabo 1"));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 2", "TRC: 232654", "215", "Cabo 2"));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 3", "TRC: 218964", "947", "Cabo 3"));

            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Comando", "Comando 2", "GRV: 326497", "248", "Cabo 2"));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Sensor", "Sensor 2", "GRV: 648924", "854", "Cabo 6"));

            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 4", "TRC: 659442", "576", "Cabo 1"));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 5", "TRC: 232654", "215", "Cabo 2"));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 6", "TRC: 218964", "947", "Cabo 3"));

            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Comando", "Comando 3", "GRV: 326497", "248", "Cabo 2"));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Sensor", "Sensor 3", "GRV: 648924", "854", "Cabo 6"));

            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 7", "TRC: 659442", "576", "Cabo 1"));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 8", "TRC: 232654", "215", "Cabo 2"));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 9", "TRC: 218964", "947", "Cabo 3"));

            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Comando", "Comando 4", "GRV: 326497", "248", "Cabo 2"));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Sensor", "Sensor 4", "GRV: 648924", "854", "Cabo 6"));

            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 10", "TRC: 659442", "576", "Cabo 1"));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 11", "TRC: 232654", "215", "Cabo 2"));
            ListaDeEnderecoEletronica.Add(new EnderecoEletronica("Atuador", "Atuador 12", "TRC: 218964", "947", "Cabo 3"));

        }

        /// <summary>
        /// Lazy create-then-push: the first call builds the presenter and later calls reuse it, so
        /// leaving and coming back keeps that screen's state.
        /// </summary>
        private async Task TaskConfiguracaoSensorPressao()
        {
            if (this.configuracaoSensorPressao == null)
            {
                this.configuracaoSensorPressao = this.fabricaConfiguracaoSensorPressao.Create();
            }

            // ConfigureAwait(true) resumes on the captured context, so any work after the push
            // stays on the UI thread.
            await this.NavigationController
                .PushAsync<ConfiguracaoSensorPressaoViewModel>(this.configuracaoSensorPressao)
                .ConfigureAwait(true);
        }
        /// <summary>
        /// Same lazy create-then-push pattern as the sensor configuration handler, with its own
        /// cached presenter.
        /// </summary>
        private async Task TaskConfiguracaoEnderecoSensorDePressao()
        {
            if (this.configuracaoEnderecoSensorDePressao == null)
            {
                this.configuracaoEnderecoSensorDePressao = this.fabricaConfiguracaoEnderecoSensorDePressao.Create();
            }

            await this.NavigationController
                .PushAsync<ConfiguracaoEnderecoSensorDePressaoViewModel>(this.configuracaoEnderecoSensorDePressao)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Unlike the other handlers it keeps no reference, so each run shows a freshly created
        /// warning presenter.
        /// </summary>
        private async Task TaskAvisoZerarSensorPressaoPopUp()
        {
            var avisoSistemaPresenter = fabricaAvisoSistemaPresenter.Create();

            // The input sets the warning type, the title and the first text line, and leaves the
            // three remaining text slots as empty strings; the push returns the user's answer once
            // the popup closes.
            var resultadoAvisoSistemaPresenter = await NavigationController.PushAsync<ModeloApresentacaoAvisoSistema,
                    EntradaAvisoSistema, ResultadoAvisoSistema>(avisoSistemaPresenter,
                    new EntradaAvisoSistema(
                       TipoAvisoSistema.ConfirmacaoImportanteSuperior,
                        ListaTextos.AvisoZerarSensorPressaoPopUpTitulo,
                        ListaTextos.AvisoZerarSensorPressaoPopUpLinha1,
                        string.Empty,
                        string.Empty,
                        string.Empty))
                .WithSync();

            // Confirmar returns early here; any other option reaches the end of the method, so
            // both paths end the handler without further work.
            if (resultadoAvisoSistemaPresenter.OpcaoSelecionada == OpcoesAvisoSistema.Confirmar)
            {
                return;
            }
        }

        /// <summary>
        /// Lazy create-then-push for the section cut inertia screen; the instance is kept for later
        /// runs.
        /// </summary>
        private async Task TaskInerciaDoCorteDasSecoes()
        {
            if (this.inerciaDoCorteDasSecoes == null)
            {
                this.inerciaDoCorteDasSecoes = this.fabricaInerciaDoCorteDasSecoes.Create();
            }

            await this.NavigationController
                .PushAsync<InerciaDoCorteDasSecoesViewModel>(this.inerciaDoCorteDasSecoes)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Lazy create-then-push for the actuator address screen; the instance is kept for later
        /// runs.
        /// </summary>
        private async Task TaskConfiguracaoDeEnderecoAtuador()
        {
            if (this.configuracaoDeEnderecoAtuador == null)
            {
                this.configuracaoDeEnderecoAtuador = this.fabricaConfiguracaoDeEnderecoAtuador.Create();
            }

            await this.NavigationController
                .PushAsync<ConfiguracaoDeEnderecoAtuadorViewModel>(this.configuracaoDeEnderecoAtuador)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Lazy create-then-push for the actuator section cut inertia screen; the instance is kept
        /// for later runs.
        /// </summary>
        private async Task TaskInerciaDoCorteDeSecaoAtuador()
        {
            if (this.inerciaDoCorteDeSecaoAtuador == null)
            {
                this.inerciaDoCorteDeSecaoAtuador = this.fabricaInerciaDoCorteDeSecaoAtuador.Create();
            }

            await this.NavigationController
                .PushAsync<InerciaDoCorteDeSecaoAtuadorViewModel>(this.inerciaDoCorteDeSecaoAtuador)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Public, so besides its command it can be awaited by other code; it reuses the same
        /// cached presenter either way.
        /// </summary>
        public async Task TaskConfiguracaoAvancadaDeControle()
        {
            if (this.configuracaoAvancadaDeControle == null)
            {
                this.configuracaoAvancadaDeControle = this.fabricaConfiguracaoAvancadaDeControle.Create();
            }

            await this.NavigationController
                .PushAsync<ConfiguracaoAvancadaDeControleViewModel>(this.configuracaoAvancadaDeControle)
                .ConfigureAwait(true);
        }
        /// <summary>
        /// Public like the advanced control handler, and shares its lazy cache pattern.
        /// </summary>
        public async Task TaskConfiguracaoDeEnderecoDoComando()
        {
            if (this.configuracaoDeEnderecoDoComando == null)
            {
                this.configuracaoDeEnderecoDoComando = this.fabricaConfiguracaoDeEnderecoDoComando.Create();
            }

            await this.NavigationController
                .PushAsync<ConfiguracaoDeEnderecoDoComandoViewModel>(this.configuracaoDeEnderecoDoComando)
                .ConfigureAwait(true);
        }
        /// <summary>
        /// Public like the two handlers above; the first call creates the presenter and later calls
        /// push the same one.
        /// </summary>
        public async Task TaskPulsosFluxometroDoComando()
        {
            if (this.pulsosFluxometroDoComando == null)
            {
                this.pulsosFluxometroDoComando = this.fabricaPulsosFluxometroDoComando.Create();
            }

            await this.NavigationController
                .PushAsync<PulsosFluxometroDoComandoViewModel>(this.pulsosFluxometroDoComando)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Receives the command parameter and finishes at once without reading it.
        /// </summary>
        public Task TaskBtnConfiguracaoAvancadaMotor(object produto)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The parameter arrives as object, so it is turned into text and parsed.
        /// </summary>
        public Task TaskBtnConfiguracaoCorte(object produto)
        {
            // A null parameter makes ToString yield null and TryParse of null returns false, so it
            // takes this early return, as does text like "abc"; a parameter of 7 or "7" parses to
            // 7.
            if (!int.TryParse(produto?.ToString(), out var produtoRecebido))
            {
                return Task.CompletedTask;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Base start hook; the Void input carries nothing, so there is no setup to do before the
        /// screen runs.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {           
            return Task.CompletedTask;
        }

        /// <summary>
        /// Pops this presenter off the navigation stack; Back below does exactly the same.
        /// </summary>
        private async Task TaskBtnConfirmar()
        {
            await this.NavigationController
                .PopAsync(this)
                .WithSync();
        }

        /// <summary>
        /// Same pop as Confirm, so the two buttons leave the screen the same way.
        /// </summary>
        private async Task TaskBtnVoltar()
        {
            await this.NavigationController
                .PopAsync(this)
                .WithSync();
        }

        /// <summary>
        /// Base finish hook with nothing to release; the cached child presenters stay in their
        /// fields.
        /// </summary>
        protected override Task OnRunFinishing()
        {            
            return Task.CompletedTask;
        }

        public ICommand EnderecamentoAutomatico
        {
            get => this.enderecamentoAutomatico;

            set
            {
                // Equals on two ICommand references compares by the object's own Equals, so
                // assigning the same command again raises no change notice.
                if (Equals(this.enderecamentoAutomatico, value))
                {
                    return;
                }

                this.enderecamentoAutomatico = value;
                this.OnPropertyChanged(nameof(EnderecamentoAutomatico));
            }
        }

        /// <summary>
        /// The attribute silences the read-only collection warning because the setter must stay
        /// public.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage",
            "CA2227:Collection properties should be read only",
            Justification = "Property setter required for serialization")]
        public ObservableCollection<int> Comandos
        {
            get => this.comandos;

            set
            {
                // ObservableCollection does not override Equals, so this is a reference check;
                // assigning the same instance does nothing, and a new one with equal items still
                // replaces it and notifies.
                if (Equals(this.Comandos, value))
                {
                    return;
                }

                // Replacing the collection drops any item handlers bound to the old instance; the
                // view sees the new one through the change notice.
                this.comandos = value;
                this.OnPropertyChanged(nameof(Comandos));
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage",
            "CA2227:Collection properties should be read only",
            Justification = "Property setter required for serialization")]
        public ObservableCollection<int> Sensores
        {
            get => this.sensores;

            set
            {
                if (Equals(this.Sensores, value))
                {
                    return;
                }

                this.sensores = value;
                this.OnPropertyChanged(nameof(Sensores));
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage",
            "CA2227:Collection properties should be read only",
            Justification = "Property setter required for serialization")]
        public ObservableCollection<int> Secoes
        {
            get => this.secoes;

            set
            {
                if (Equals(this.Secoes, value))
                {
                    return;
                }

                this.secoes = value;
                this.OnPropertyChanged(nameof(Secoes));
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage",
            "CA2227:Collection properties should be read only",
            Justification = "Property setter required for serialization")]
        public ObservableCollection<int> Atuadores
        {
            get => this.atuadores;

            set
            {
                if (Equals(this.Atuadores, value))
                {
                    return;
                }

                this.atuadores = value;
                this.OnPropertyChanged(nameof(Atuadores));
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage",
            "CA2227:Collection properties should be read only",
            Justification = "Property setter required for serialization")]
        public ObservableCollection<EnderecoEletronica> ListaDeEnderecoEletronica
        {
            get => this.listaDeEnderecoEletronica;

            set
            {
                if (Equals(this.ListaDeEnderecoEletronica, value))
                {
                    return;
                }

                this.listaDeEnderecoEletronica = value;
                this.OnPropertyChanged(nameof(ListaDeEnderecoEletronica));
            }
        }

        /// <summary>
        /// Exposes the nullable field as a plain int so bindings never see null.
        /// </summary>
        public int Produto
        {
            // Yields 0 while the field is null, so an unset product and product 0 read the same.
            get => this.produto.GetValueOrDefault();

            set
            {
                // Compares against the getter, not the field: with the field null, setting 0
                // matches Equals(0, 0) and returns here, so the field stays null and no notice is
                // raised; setting 5 passes on.
                if (Equals(this.Produto, value))
                {
                    return;
                }

                // The field is compared after lifting value to int?; on any path that reaches this
                // line the two differ, so the assignment always runs here.
                if (this.produto != value)
                {
                    this.produto = value;
                }
                
                // Raised only for real changes, because unchanged values returned at the earlier
                // check.
                this.OnPropertyChanged(nameof(Produto));
            }
        }

        /// <summary>
        /// Shared sprayer view model handed in by the constructor; it is exposed get-only and never
        /// replaced.
        /// </summary>
        public SprayerViewModel SprayerViewModel { get; }
    }
}
