/*
 * Backs a central navigation view by exposing the device monitor's alarm and telemetry collections
 * and by keeping compass rotation, straight-line angle and visible speed in step with the
 * guided-vehicle controller. All wiring happens once, in the constructor. It takes the collections
 * by reference from ConfiguracaoSprayer.MonitorDispositivos, hooks a handler that stamps newly
 * added continuous-telemetry items with a fixed legend, and attaches two filters to the vehicle
 * controller's PropertyChanged. The compass and flag commands only flip bindable flags or forward
 * to that controller. Every bindable setter raises PropertyChanged through OnPropertyChanged, and
 * only when the value really changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer.Util;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Maquina.Controladores.ModeloApresentacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloPulverizacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Embarcado.Componentes.Mensagens;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoTransistor
{
    /// <summary>
    /// Binding source for the navigation content. It holds no timers or threads of its own, and all
    /// updates arrive through the controller and collection events wired in the constructor.
    /// </summary>
    [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    public class ConteudoCentralNavegacaoTransistorViewModel : IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged
    {
        #region Variaveis

        /// <summary>
        /// Backing field for ShapeMapKdTree. The view model only stores it and raises change
        /// notifications when it is replaced.
        /// </summary>
        private ShapeMap shapeMapKdTree;
        private SynchronizedCommand comandoCancelarBussola;
        private SynchronizedCommand comandoConfirmarBussola;
        private SynchronizedCommand comandoOcultarExibirBandeira;
        private NavigationController navigationController;
        private SeletorPulverizacaoTransistorVeiculoGuia seletorPulverizacaoTransistorVeiculoGuia;
        private PulverizacaoTransistorVeiculoGuia configuracaoSprayer;
        /// <summary>
        /// Kept from the constructor. No member shown here calls it.
        /// </summary>
        private readonly Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter;
        private ModeloAplicacaoControladorVeiculoGuia modeloAplicacaoControladorVeiculoGuia;
        /// <summary>
        /// The open-view menu starts visible, while every other menu flag starts false.
        /// </summary>
        private bool menuVistaAbre = true;
        private bool menuVistaFecha;
        private bool menuRealinhamento;
        private bool menuBussola;
        private double rotacaoBussola;
        /// <summary>
        /// Holds 0 whenever the reported speed is missing or below 1. See
        /// ModeloAplicacaoControladorVeiculoGuiaPropertyChanged.
        /// </summary>
        private float velocidadeVisivel;
        private float anguloBussola;
        private float anguloBussolaLabel;
        private bool menuNovoBordadura;
        
        #endregion Variaveis

        #region LegendaFixa
        
        /// <summary>
        /// Built once per view model instance, so every continuous-telemetry item added to the
        /// collection shares this same legend object.
        /// </summary>
        private LegendWithPaint legendaTelemetriaContinua =
            new LegendaFixa(new Color(80, 0, 80, 0),
                new Paint(0, Colors.Black, true));

        private LegendWithPaint legendaTelemetriaContinuaResumida =
            new LegendaFixa(new Color(80, 0, 100, 0),
                new Paint(0, Colors.Black, true));

        #endregion LegendaFixa

        #region Global
        
        /// <summary>
        /// Callers must pass a non-null configuracaoSprayer with a MonitorDispositivos. The
        /// constructor reads its collections directly, so a null one throws here.
        /// </summary>
        public ConteudoCentralNavegacaoTransistorViewModel(PulverizacaoTransistorVeiculoGuia configuracaoSprayer,
            ModeloAplicacaoControladorPulverizacaoTransistor modeloAplicacaoControladorPulverizacaoTransistor,
            ModeloAplicacaoControladorPulverizacaoNenhum modeloAplicacaoControladorPulverizacaoNenhum,
            ModeloAplicacaoControladorVeiculoGuia modeloAplicacaoControladorVeiculoGuia,
            Factory<AvisoSistemaPresenter> fabricaAvisoSistemaPresenter)
        {
            // This must run before the collection assignments below, because they read through the
            // ConfiguracaoSprayer property that this line sets.
            ConfiguracaoSprayer = configuracaoSprayer;
            ModeloAplicacaoControladorPulverizacaoTransistor = modeloAplicacaoControladorPulverizacaoTransistor;
            ModeloAplicacaoControladorPulverizacaoNenhum = modeloAplicacaoControladorPulverizacaoNenhum;
            ModeloAplicacaoControladorVeiculoGuia = modeloAplicacaoControladorVeiculoGuia;
            this.fabricaAvisoSistemaPresenter = fabricaAvisoSistemaPresenter;

            // These are the monitor's own collection instances, not copies, so items the monitor
            // adds appear in the view immediately. The properties are get-only, so replacing
            // ConfiguracaoSprayer later does not swap them.
            ColecaoDeColecaoApontamentoAlarme = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoApontamentoAlarme;
            ColecaoDeColecaoTelemetriaPontual = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaPontual;
            ColecaoDeColecaoTelemetriaIntermitente = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaIntermitente;
            ColecaoDeColecaoTelemetriaContinua = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaContinua;

            ColecaoDeColecaoApontamentoAlarmeResumido = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoApontamentoAlarmeResumido;
            ColecaoDeColecaoTelemetriaPontualResumida = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaPontualResumida;
            ColecaoDeColecaoTelemetriaIntermitenteResumida = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaIntermitenteResumida;
            ColecaoDeColecaoTelemetriaContinuaResumida = ConfiguracaoSprayer.MonitorDispositivos.ColecaoDeColecaoTelemetriaContinuaResumida;
            
            // Only the full continuous-telemetry collection gets a handler. The summarised variant
            // keeps whatever legend its items already carry.
            ColecaoDeColecaoTelemetriaContinua.CollectionChanged += ColecaoDeColecaoTelemetriaContinuaOnCollectionChanged;

            // The subscription goes on the constructor argument. Assigning a different model later
            // through the ModeloAplicacaoControladorVeiculoGuia property does not move it.
            modeloAplicacaoControladorVeiculoGuia.PropertyChanged += ModeloAplicacaoControladorVeiculoGuiaPropertyChanged;

            // This second handler listens on the same event as the one above. Each filters on its
            // own property name, so a single notification updates at most one of them.
            modeloAplicacaoControladorVeiculoGuia.PropertyChanged += ModoAplicacaoControladorVeiculoGuiaAnguloPropertyChanged;

            // Cancel and confirm use the same construction. They differ only in the flag passed to
            // the controller's close command.
            ComandoCancelarBussola = new SynchronizedCommand(FuncaoCancelarBussola, SynchronizationBehavior.InterlockSkipOnBusy, true);

            ComandoConfirmarBussola = new SynchronizedCommand(FuncaoConfirmarBussola, SynchronizationBehavior.InterlockSkipOnBusy, true);

            // Hides or shows the flags that the vehicle controller marked.
            ComandoOcultarExibirBandeira = new SynchronizedCommand(() => BandeirasVisiveis = !BandeirasVisiveis);
            
        }

        /// <summary>
        /// Raised only from OnPropertyChanged, always with this instance as the sender.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Global

        #region Propriedades OC

        /// <summary>
        /// Each entry is itself a collection, one per source in the monitor.
        /// </summary>
        public ObservableCollection<ColecaoApontamentoAlarme> ColecaoDeColecaoApontamentoAlarme { get; }
        public ObservableCollection<ColecaoTelemetriaPontual> ColecaoDeColecaoTelemetriaPontual { get; }
        public ObservableCollection<ColecaoTelemetriaIntermitente> ColecaoDeColecaoTelemetriaIntermitente { get; }
        public ObservableCollection<ColecaoTelemetriaContinua> ColecaoDeColecaoTelemetriaContinua { get; }

        public ObservableCollection<ColecaoApontamentoAlarmeResumido>
            ColecaoDeColecaoApontamentoAlarmeResumido { get; }

        public ObservableCollection<ColecaoTelemetriaPontualResumida>
            ColecaoDeColecaoTelemetriaPontualResumida { get; }

        public ObservableCollection<ColecaoTelemetriaIntermitenteResumida>
            ColecaoDeColecaoTelemetriaIntermitenteResumida { get; }

        public ObservableCollection<ColecaoTelemetriaContinuaResumida> ColecaoDeColecaoTelemetriaContinuaResumida
        {
            get;
        }

        #endregion Propriedades OC

        #region Publicas

        public ShapeMap ShapeMapKdTree
        {
            get => shapeMapKdTree;
            set
            {
                // Equals handles a null current value, so the first assignment of a non-null map
                // always notifies.
                if (Equals(shapeMapKdTree, value)) return;
                shapeMapKdTree = value;
                OnPropertyChanged(nameof(ShapeMapKdTree));
            }
        }

        public SynchronizedCommand ComandoCancelarBussola
        {
            get => comandoCancelarBussola;
            set
            {
                if (Equals(comandoCancelarBussola, value)) return;
                comandoCancelarBussola = value;
                OnPropertyChanged(nameof(ComandoCancelarBussola));
            }
        }

        public SynchronizedCommand ComandoConfirmarBussola
        {
            get => comandoConfirmarBussola;
            set
            {
                if (Equals(comandoConfirmarBussola, value)) return;
                comandoConfirmarBussola = value;
                OnPropertyChanged(nameof(ComandoConfirmarBussola));
            }
        }

        public SynchronizedCommand ComandoOcultarExibirBandeira
        {
            get => comandoOcultarExibirBandeira;
            set
            {
                if (Equals(comandoOcultarExibirBandeira, value)) return;
                comandoOcultarExibirBandeira = value;
                OnPropertyChanged(nameof(ComandoOcultarExibirBandeira));
            }
        }

        /// <summary>
        /// The setter is private, and nothing in this class assigns it, so binders only ever see
        /// the value this class sets.
        /// </summary>
        public NavigationController NavigationController
        {
            get => navigationController;
            private set
            {
                if (Equals(navigationController, value)) return;
                navigationController = value;
                OnPropertyChanged(nameof(NavigationController));
            }
        }

        public SeletorPulverizacaoTransistorVeiculoGuia SeletorPulverizacaoTransistorVeiculoGuia
        {
            get => seletorPulverizacaoTransistorVeiculoGuia;
            set
            {
                if (Equals(seletorPulverizacaoTransistorVeiculoGuia, value)) return;
                seletorPulverizacaoTransistorVeiculoGuia = value;
                OnPropertyChanged(nameof(SeletorPulverizacaoTransistorVeiculoGuia));
            }
        }
        public PulverizacaoTransistorVeiculoGuia ConfiguracaoSprayer
        {
            get => configuracaoSprayer;
            set
            {
                if (Equals(configuracaoSprayer, value)) return;
                configuracaoSprayer = value;
                OnPropertyChanged(nameof(ConfiguracaoSprayer));
            }
        }
        public ModeloAplicacaoControladorPulverizacaoTransistor ModeloAplicacaoControladorPulverizacaoTransistor { get; }

        public ModeloAplicacaoControladorPulverizacaoNenhum ModeloAplicacaoControladorPulverizacaoNenhum { get; }

        public ModeloAplicacaoControladorVeiculoGuia ModeloAplicacaoControladorVeiculoGuia
        {
            get => modeloAplicacaoControladorVeiculoGuia;
            set
            {
                if (Equals(modeloAplicacaoControladorVeiculoGuia, value)) return;
                modeloAplicacaoControladorVeiculoGuia = value;
                OnPropertyChanged(nameof(ModeloAplicacaoControladorVeiculoGuia));
            }
        }

        #region Menu
        
        /// <summary>
        /// Starts true, so the view opens with this menu visible.
        /// </summary>
        public bool MenuVistaAbre
        {
            get => menuVistaAbre;
            set
            {
                if (menuVistaAbre == value) return;
                menuVistaAbre = value;
                OnPropertyChanged(nameof(MenuVistaAbre));
            }
        }
        
        public bool MenuVistaFecha
        {
            get => menuVistaFecha;
            set
            {
                if (menuVistaFecha == value) return;
                menuVistaFecha = value;
                OnPropertyChanged(nameof(MenuVistaFecha));
            }
        }

        public bool MenuRealinhamento
        {
            get => menuRealinhamento;
            set
            {
                if (menuRealinhamento == value) return;
                menuRealinhamento = value;
                OnPropertyChanged(nameof(MenuRealinhamento));
            }
        }

        /// <summary>
        /// Both compass commands clear this flag before forwarding to the controller, so the menu
        /// hides even if the controller command does nothing.
        /// </summary>
        public bool MenuBussola
        {
            get => menuBussola;
            set
            {
                if (menuBussola == value) return;
                menuBussola = value;
                OnPropertyChanged(nameof(MenuBussola));
            }
        }

        /// <summary>
        /// This is the negated vehicle heading. A heading of 30 gives -30, so a view rotated by it
        /// turns opposite to the vehicle.
        /// </summary>
        public double RotacaoBussola
        {
            get => rotacaoBussola;
            set
            {
                // This is an exact floating-point comparison. Any tiny heading change still raises
                // a notification.
                if (rotacaoBussola == value) return;
                rotacaoBussola = value;
                OnPropertyChanged(nameof(RotacaoBussola));
            }
        }

        public float VelocidadeVisivel
        {
            get => velocidadeVisivel;
            set
            {
                if (velocidadeVisivel == value) return;
                velocidadeVisivel = value;
                OnPropertyChanged(nameof(VelocidadeVisivel));
            }
        }

        public float AnguloBussola
        {
            get => anguloBussola;
            set
            {
                if (anguloBussola == value) return;
                anguloBussola = value;
                OnPropertyChanged(nameof(AnguloBussola));
            }
        }

        /// <summary>
        /// Mirrors the controller's TiroRetoAngle whenever the controller reports that property
        /// changed.
        /// </summary>
        public float AnguloBussolaLabel
        {
            get => anguloBussolaLabel;
            set
            {
                if (anguloBussolaLabel == value) return;
                anguloBussolaLabel = value;
                OnPropertyChanged(nameof(AnguloBussolaLabel));
            }
        }

        public bool MenuNovoBordadura
        {
            get => menuNovoBordadura;
            set
            {
                if (menuNovoBordadura == value) return;
                menuNovoBordadura = value;
                OnPropertyChanged(nameof(MenuNovoBordadura));
            }
        }
        /// <summary>
        /// Starts true, so flags show until the toggle command first runs.
        /// </summary>
        private bool bandeirasVisiveis = true;

        public bool BandeirasVisiveis
        {
            get => bandeirasVisiveis;
            set
            {
                if (bandeirasVisiveis == value) return;
                bandeirasVisiveis = value;
                OnPropertyChanged(nameof(BandeirasVisiveis));
            }
        }
        #endregion Menu
        
        

        #endregion Publicas

        #region Eventos

        /// <summary>
        /// Reacts only to Sensores changes while the controller's Controlador is set. Every other
        /// notification from the vehicle model falls through the early returns.
        /// </summary>
        private void ModeloAplicacaoControladorVeiculoGuiaPropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            // This checks the model held by the property, not the sender. Events arriving before a
            // controller is attached are dropped.
            if (ModeloAplicacaoControladorVeiculoGuia.Controlador == null)
                return;

            if (e.PropertyName != nameof(ModeloAplicacaoControladorVeiculoGuia.Sensores))
                return;

            if (sender is not ModeloAplicacaoControladorVeiculoGuia veiculoGuia)
            {
                return;
            }

            // Speed is read from the sprayer configuration's controller sensors, not from the
            // vehicle sender. A missing value or one below 1 shows as 0. For example, 0.6 becomes
            // 0 and 3.2 stays 3.2.
            VelocidadeVisivel = ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Sensores.Velocidade is
                { Value: >= 1 }
                ? ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Sensores.Velocidade!.Value.Value
                : 0;
           

            // With no heading reading, the compass keeps its last rotation instead of snapping
            // back to 0.
            if (veiculoGuia.Sensores.Heading != null)
            {
                RotacaoBussola = -veiculoGuia.Sensores.Heading.Value.Value;
            }
        }

        /// <summary>
        /// Assigns the shared continuous legend to each item as it is added. Removals,
        /// replacements, moves and resets are ignored.
        /// </summary>
        private void ColecaoDeColecaoTelemetriaContinuaOnCollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
            // An event that leaves the collection empty, such as a clear, carries nothing to tag.
            // It is skipped before NewItems is touched.
            if (((ObservableCollection<ColecaoTelemetriaContinua>)sender).Count == 0)
            {
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // On an Add action, NewItems is populated, which makes the null-forgiving
                    // operator hold here.
                    foreach (ColecaoTelemetriaContinua colecaoTelemetriaContinua in e.NewItems!)
                    {
                        colecaoTelemetriaContinua.Legenda = legendaTelemetriaContinua;
                    }

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the straight-line angle into AnguloBussolaLabel. Like the sensor handler, it
        /// requires a controller and a matching property name.
        /// </summary>
        private void ModoAplicacaoControladorVeiculoGuiaAnguloPropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            if (ModeloAplicacaoControladorVeiculoGuia.Controlador == null)
                return;

            if (e.PropertyName != nameof(ModeloAplicacaoControladorVeiculoGuia.TiroRetoAngle))
                return;

            if (sender is not ModeloAplicacaoControladorVeiculoGuia controladorVeiculoGuia)
            {
                return;
            }

            AnguloBussolaLabel = controladorVeiculoGuia.TiroRetoAngle;
        }

        /// <summary>
        /// Closes the compass menu and passes false to the controller's close command, which marks
        /// the compass choice as cancelled rather than confirmed.
        /// </summary>
        private void FuncaoCancelarBussola()
        {
            MenuBussola = false;
            // This throws if the controller's ComandoFecharBussolaTiroRecto is null. The command
            // is assumed to exist whenever this menu is shown.
            ModeloAplicacaoControladorVeiculoGuia.ComandoFecharBussolaTiroRecto.Execute(false);
        }

        /// <summary>
        /// Same order as cancel: hide the menu, then pass true so the controller applies the
        /// compass choice.
        /// </summary>
        private void FuncaoConfirmarBussola()
        {
            MenuBussola = false;
            ModeloAplicacaoControladorVeiculoGuia.ComandoFecharBussolaTiroRecto.Execute(true);
        }

        /// <summary>
        /// This is the single path for change notifications. With no subscribers, the
        /// null-conditional call does nothing.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Eventos
    }
}
