/*
 * Lets the user pick one of three sections, either by stepping with left and right arrows or from
 * a table, and edit an integer for each section through one shared entry field. Three
 * EstadoDaSecao flags mark the selected section. The arrow commands move the selection around a
 * cycle and keep NumeroSecaoSelecionada in step with it, while NumericEntryDistribuidorDeValores
 * reads and writes whichever section those flags select. Each button command sets that button's
 * state to Pressionado, yields, does its work and sets the state back to Normal. Confirm and Back
 * both only pop this view model.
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
    public class LarguraDasSecoesViewModel : ModeloApresentacaoBase<Void, Void>
    {
        private readonly SynchronizedCommand comandoBtnSetaDireita;
        private readonly SynchronizedCommand comandoBtnSetaEsquerda;
        private readonly SynchronizedCommand comandoNavegarSetas;
        private readonly SynchronizedCommand comandoNavegarTabela;
        private readonly SynchronizedCommand comandoBtnVoltar;
        private readonly SynchronizedCommand comandoBtnConfirmar;
        /// <summary>
        /// Visibility of the arrow selector and of the table; the navigation commands always set
        /// one true and the other false.
        /// </summary>
        private bool setasSecoesVisiveis;
        private bool tabelaListaDeSecoesVisiveis;
        /// <summary>
        /// Selection flags for the three sections; from a state with exactly one flag selected, the
        /// arrow commands always leave exactly one set.
        /// </summary>
        private EstadosDasSecoes estadoDaSecao1;
        private EstadosDasSecoes estadoDaSecao2;
        private EstadosDasSecoes estadoDaSecao3;
        /// <summary>
        /// Visual states of the four buttons, Pressionado only between the start and end of the
        /// matching command.
        /// </summary>
        private EstadosDoBotao estadoDoBotaoDaSetaEsquerda;
        private EstadosDoBotao estadoDoBotaoDaSetaDireita;
        private EstadosDoBotao estadoDoBotaoDeRetorno;
        private EstadosDoBotao estadoDoBotaoListarTodasAsSecoes;
        /// <summary>
        /// Per-section values, all 0 at start; the constructor writes these fields directly rather
        /// than through the properties, so it raises no notice for them.
        /// </summary>
        private int numericEntrySecao1;
        private int numericEntrySecao2;
        private int numericEntrySecao3;
        /// <summary>
        /// 1-based number of the selected section; only the arrow commands keep it matched to the
        /// flags.
        /// </summary>
        private int numeroSecaoSelecionada;

        public LarguraDasSecoesViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController, SprayerViewModel sprayerViewModel) : base(bus,
            messageDialog, navigationController)
        {
            // Initial view: arrows shown, table left at its default false, and section 1 selected
            // both by number and by flag.
            SetasSecoesVisiveis = true;

            NumeroSecaoSelecionada = 1;

            EstadoDaSecao1 = EstadosDasSecoes.Selecionado;
            EstadoDaSecao2 = EstadosDasSecoes.NaoSelecionado;
            EstadoDaSecao3 = EstadosDasSecoes.NaoSelecionado;

            EstadoDoBotaoDaSetaEsquerda = EstadosDoBotao.Normal;
            EstadoDoBotaoDaSetaDireita = EstadosDoBotao.Normal;
            EstadoDoBotaoDeRetorno = EstadosDoBotao.Normal;
            EstadoDoBotaoListarTodasAsSecoes = EstadosDoBotao.Normal;

            numericEntrySecao1 = 0;
            numericEntrySecao2 = 0;
            numericEntrySecao3 = 0;

            comandoBtnSetaDireita = new SynchronizedCommand(TaskBtnSetaDireita);
            comandoBtnSetaEsquerda = new SynchronizedCommand(TaskBtnSetaEsquerda);
            comandoNavegarSetas = new SynchronizedCommand(TaskNavegarSetas);
            comandoNavegarTabela = new SynchronizedCommand(TaskNavegarTabela);

            comandoBtnVoltar = new SynchronizedCommand(TaskBtnVoltar);
            comandoBtnConfirmar = new SynchronizedCommand(TaskBtnConfirmar);

            SprayerViewModel = sprayerViewModel;
        }

        public ICommand BtnConfirmar => comandoBtnConfirmar;
        public ICommand BtnVoltar => comandoBtnVoltar;

        /// <summary>
        /// Setting this directly does not touch the EstadoDaSecao flags, so it does not change
        /// which value NumericEntryDistribuidorDeValores shows.
        /// </summary>
        public int NumeroSecaoSelecionada
        {
            get => numeroSecaoSelecionada;
            set
            {
                if (numeroSecaoSelecionada == value) return;
                numeroSecaoSelecionada = value;
                OnPropertyChanged();
            }
        }

        public int NumericEntrySecao1
        {
            get => numericEntrySecao1;
            set
            {
                if (numericEntrySecao1 != value)
                {
                    numericEntrySecao1 = value;
                    // Also notifies the shared entry, which may be showing this section; the
                    // notice is raised even when section 1 is not the selected one.
                    OnPropertyChanged(nameof(NumericEntryDistribuidorDeValores));
                    OnPropertyChanged();
                }
            }
        }

        public int NumericEntrySecao2
        {
            get => numericEntrySecao2;
            set
            {
                if (numericEntrySecao2 != value)
                {
                    numericEntrySecao2 = value;
                    OnPropertyChanged(nameof(NumericEntryDistribuidorDeValores));
                    OnPropertyChanged();
                }
            }
        }

        public int NumericEntrySecao3
        {
            get => numericEntrySecao3;
            set
            {
                if (numericEntrySecao3 != value)
                {
                    numericEntrySecao3 = value;
                    OnPropertyChanged(nameof(NumericEntryDistribuidorDeValores));
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Proxy over the three section values, chosen by testing the flags in the order 1, 2, then
        /// falling back to 3, so with no flag selected it uses section 3. Example: with
        /// EstadoDaSecao2 Selecionado and NumericEntrySecao2 = 40 it reads 40, and writing 55
        /// stores 55 in NumericEntrySecao2.
        /// </summary>
        public int NumericEntryDistribuidorDeValores
        {
            get
            {
                if (estadoDaSecao1 == EstadosDasSecoes.Selecionado)
                {
                    return NumericEntrySecao1;
                }
                else if (estadoDaSecao2 == EstadosDasSecoes.Selecionado)
                {
                    return NumericEntrySecao2;
                }
                else
                {
                    return NumericEntrySecao3;
                }
            }
            set
            {
                // Returns early when the selected section already holds the value, so no section
                // setter runs and no notice is raised.
                if (NumericEntryDistribuidorDeValores == value) return;

                if (estadoDaSecao1 == EstadosDasSecoes.Selecionado)
                {
                    NumericEntrySecao1 = value;
                }
                else if (estadoDaSecao2 == EstadosDasSecoes.Selecionado)
                {
                    NumericEntrySecao2 = value;
                }
                else
                {
                    NumericEntrySecao3 = value;
                }

                // The section setter above has already raised a notice for this property, so
                // listeners receive it a second time here.
                OnPropertyChanged();
            }
        }

        public ICommand BtnSetaDireita => comandoBtnSetaDireita;
        public ICommand BtnSetaEsquerda => comandoBtnSetaEsquerda;
        public ICommand NavegarSetas => comandoNavegarSetas;
        public ICommand NavegarTabela => comandoNavegarTabela;
        public SprayerViewModel SprayerViewModel { get; }

        /// <summary>
        /// Re-notifies the shared entry because the getter's first branch depends on this flag.
        /// </summary>
        public EstadosDasSecoes EstadoDaSecao1
        {
            get
            {
                return estadoDaSecao1;
            }

            set
            {
                if (estadoDaSecao1 != value)
                {
                    estadoDaSecao1 = value;
                    OnPropertyChanged(nameof(NumericEntryDistribuidorDeValores));
                    OnPropertyChanged();
                }
            }
        }

        public EstadosDasSecoes EstadoDaSecao2
        {
            get
            {
                return estadoDaSecao2;
            }

            set
            {
                if (estadoDaSecao2 != value)
                {
                    estadoDaSecao2 = value;
                    OnPropertyChanged(nameof(NumericEntryDistribuidorDeValores));
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// This setter does not notify NumericEntryDistribuidorDeValores. Every arrow move into or
        /// out of section 3 also changes flag 1 or 2, whose setters raise that notice, and the
        /// getter returns section 3 whenever neither 1 nor 2 is selected.
        /// </summary>
        public EstadosDasSecoes EstadoDaSecao3
        {
            get
            {
                return estadoDaSecao3;
            }

            set
            {
                if (estadoDaSecao3 != value)
                {
                    estadoDaSecao3 = value;
                    OnPropertyChanged();
                }
            }
        }

        public EstadosDoBotao EstadoDoBotaoDaSetaEsquerda
        {
            get
            {
                return estadoDoBotaoDaSetaEsquerda;
            }

            set
            {
                if (estadoDoBotaoDaSetaEsquerda != value)
                {
                    estadoDoBotaoDaSetaEsquerda = value;
                    OnPropertyChanged();
                }
            }
        }

        public EstadosDoBotao EstadoDoBotaoDaSetaDireita
        {
            get
            {
                return estadoDoBotaoDaSetaDireita;
            }

            set
            {
                if (estadoDoBotaoDaSetaDireita != value)
                {
                    estadoDoBotaoDaSetaDireita = value;
                    OnPropertyChanged();
                }
            }
        }

        public EstadosDoBotao EstadoDoBotaoDeRetorno
        {
            get
            {
                return estadoDoBotaoDeRetorno;
            }

            set
            {
                if (estadoDoBotaoDeRetorno != value)
                {
                    estadoDoBotaoDeRetorno = value;
                    OnPropertyChanged();
                }
            }
        }

        public EstadosDoBotao EstadoDoBotaoListarTodasAsSecoes
        {
            get
            {
                return estadoDoBotaoListarTodasAsSecoes;
            }

            set
            {
                if (estadoDoBotaoListarTodasAsSecoes != value)
                {
                    estadoDoBotaoListarTodasAsSecoes = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool SetasSecoesVisiveis
        {
            get
            {
                return setasSecoesVisiveis;
            }

            set
            {
                if (setasSecoesVisiveis != value)
                {
                    setasSecoesVisiveis = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool TabelaListaDeSecoesVisiveis
        {
            get
            {
                return tabelaListaDeSecoesVisiveis;
            }

            set
            {
                if (tabelaListaDeSecoesVisiveis != value)
                {
                    tabelaListaDeSecoesVisiveis = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Moves the selection one step right in the cycle 1 → 2 → 3 → 1. The flags are written in
        /// the order 1, 2, 3, so moving from 1 to 2 briefly leaves none of flags 1 and 2 selected,
        /// and a listener reading the shared entry at that moment sees section 3's value.
        /// </summary>
        public async Task TaskBtnSetaDireita()
        {
            EstadoDoBotaoDaSetaDireita = EstadosDoBotao.Pressionado;
            // After the button is marked Pressionado the method yields, so the rest runs as a
            // continuation and a bound view can observe the pressed state before it is reset to
            // Normal.
            await Task.Yield();

            // Example: with section 2 selected the first test fails and the second matches, so
            // section 3 becomes selected with NumeroSecaoSelecionada = 3.
            if (EstadoDaSecao1 == EstadosDasSecoes.Selecionado)
            {
                EstadoDaSecao1 = EstadosDasSecoes.NaoSelecionado;
                EstadoDaSecao2 = EstadosDasSecoes.Selecionado;
                EstadoDaSecao3 = EstadosDasSecoes.NaoSelecionado;
                NumeroSecaoSelecionada = 2;
            }
            else if (EstadoDaSecao2 == EstadosDasSecoes.Selecionado)
            {
                EstadoDaSecao1 = EstadosDasSecoes.NaoSelecionado;
                EstadoDaSecao2 = EstadosDasSecoes.NaoSelecionado;
                EstadoDaSecao3 = EstadosDasSecoes.Selecionado;
                NumeroSecaoSelecionada = 3;
            }
            else
            {
                // Reached from section 3 and also when no flag is selected; in both cases section
                // 1 becomes selected.
                EstadoDaSecao1 = EstadosDasSecoes.Selecionado;
                EstadoDaSecao2 = EstadosDasSecoes.NaoSelecionado;
                EstadoDaSecao3 = EstadosDasSecoes.NaoSelecionado;
                NumeroSecaoSelecionada = 1;
            }

            EstadoDoBotaoDaSetaDireita = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// Moves the selection one step left: 1 → 3, 2 → 1, 3 → 2.
        /// </summary>
        public async Task TaskBtnSetaEsquerda()
        {
            EstadoDoBotaoDaSetaEsquerda = EstadosDoBotao.Pressionado;
            await Task.Yield();

            if (EstadoDaSecao1 == EstadosDasSecoes.Selecionado)
            {
                EstadoDaSecao1 = EstadosDasSecoes.NaoSelecionado;
                EstadoDaSecao2 = EstadosDasSecoes.NaoSelecionado;
                EstadoDaSecao3 = EstadosDasSecoes.Selecionado;
                NumeroSecaoSelecionada = 3;
            }
            else if (EstadoDaSecao2 == EstadosDasSecoes.Selecionado)
            {
                EstadoDaSecao1 = EstadosDasSecoes.Selecionado;
                EstadoDaSecao2 = EstadosDasSecoes.NaoSelecionado;
                EstadoDaSecao3 = EstadosDasSecoes.NaoSelecionado;
                NumeroSecaoSelecionada = 1;
            }
            else
            {
                // Reached from section 3 or with no flag selected; either way section 2 becomes
                // selected.
                EstadoDaSecao1 = EstadosDasSecoes.NaoSelecionado;
                EstadoDaSecao2 = EstadosDasSecoes.Selecionado;
                EstadoDaSecao3 = EstadosDasSecoes.NaoSelecionado;
                NumeroSecaoSelecionada = 2;
            }

            EstadoDoBotaoDaSetaEsquerda = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// Returns from the table to the arrows. The table is hidden before the arrows are shown,
        /// so the two visibility flags are never true at the same time.
        /// </summary>
        public async Task TaskNavegarSetas()
        {
            EstadoDoBotaoDeRetorno = EstadosDoBotao.Pressionado;
            await Task.Yield();

            TabelaListaDeSecoesVisiveis = false;
            SetasSecoesVisiveis = true;

            EstadoDoBotaoDeRetorno = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// Switches to the table by hiding the arrows before showing it; the selection and the
        /// section values are left as they are.
        /// </summary>
        public async Task TaskNavegarTabela()
        {
            EstadoDoBotaoListarTodasAsSecoes = EstadosDoBotao.Pressionado;
            await Task.Yield();

            SetasSecoesVisiveis = false;
            TabelaListaDeSecoesVisiveis = true;

            EstadoDoBotaoListarTodasAsSecoes = EstadosDoBotao.Normal;
        }

        /// <summary>
        /// Confirm does the same as Back: it only awaits the pop and stores the section values
        /// nowhere.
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
        /// The start and finish hooks complete at once, so entering the screen does not reset the
        /// selection or values set by the constructor.
        /// </summary>
        protected override Task OnRunStarting(Void input)
        {
            return Task.CompletedTask;
        }

        protected override Task OnRunFinishing()
        {
            return Task.CompletedTask;
        }
    }
}
