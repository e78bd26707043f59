/*
 * Drives a sprayer simulation screen over a message bus. InicializarControlador must run first. It
 * stores the device session that every later load and command reads, starts the device monitor,
 * and loads the selected job and its boundary. It then loads the three sprayer device records
 * (application, applying, controlling), subscribes to their change events and switches the
 * simulated position sensor on. A change event for a loaded device reloads all three records, and
 * InicarPararSimulacao starts or stops the controller through bus commands, flipping Operando only
 * on success. Failed bus results are shown through the message dialog and end the current step
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Solribex.Aplicacao.Login.Aplicacao.Configuracao;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.ConfiguracaoAplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.DispositivosAplicativo;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosAplicando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao;
using Solribex.Maquina.Controladores.Mensagens.ModuloPulverizacao.ControlandoPulverizacaoPonteH;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado.ModuloBasico;
using Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo.Eventos;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Eventos;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Eventos;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Presentation.View;
using Solribex.Presentation.View.IO;
using Solribex.Validation;
using AvisosDispositivoAplicativo = Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo.AvisosDispositivoAplicativo;
using AlterarSensorPosicaoPrecisoFligthGear = Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado.ModuloBasico.AlterarSensorPosicaoPrecisoFligthGear;
using AvisosComponenteSimulado = Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado.AvisosComponenteSimulado;
using DispositivoAplicacao = Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando.DispositivoControlando<Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao.ParametroTipoAplicacaoPulverizacao>;
using DispositivoAplicandoPulverizacao = Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando.DispositivoAplicando<Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores.MetasSensorPulverizacao, Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes.MetasAlarmePulverizacao, Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores.MetasIndicadorPulverizacao, Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao.ParametroTipoAplicacaoPulverizacao>;
using DispositivoAplicativoSprayer = Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo.DispositivoAplicativo<Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.Aplicativos.ParametrosAplicativoSprayer>;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer
{
    /// <summary>
    /// Takes no input and gives no output (Void, Void). Its state lives in bindable properties
    /// whose setters return early when the new value equals the stored one, so PropertyChanged is
    /// raised only on a real change.
    /// </summary>
    public class SprayerViewModel : ModeloApresentacaoBase<Void, Void>
    {
        /// <summary>
        /// Used only to create a settings file holding a default ConfiguracoesDispositivo when none
        /// exists yet.
        /// </summary>
        private readonly PreferencesStorage<ConfiguracoesDispositivo> preferencesStorage;
        /// <summary>
        /// Passed on to MonitorDispositivos in the constructor; nothing else here reads it.
        /// </summary>
        private readonly SynchronizationContext synchronizationContext;
        /// <summary>
        /// Holds the three bus event registrations made in InicializarControlador. The old
        /// container is disposed before a new one replaces it, so a second initialization does not
        /// leave the earlier handlers registered alongside the new ones.
        /// </summary>
        private DisposableContainer eventosAssinados;

        /// <summary>
        /// Null until InicializarControlador runs. Every load and bus command afterwards takes the
        /// device identity from it.
        /// </summary>
        SessaoDoDispositivo sessaoDoDispositivo;
        /// <summary>
        /// The three device fields are written directly by TryGetValue out parameters in the
        /// Carregar methods, which raises no PropertyChanged. The matching property is assigned
        /// right after, and that assignment is what notifies.
        /// </summary>
        DispositivoAplicativoSprayer dispositivoAplicativo;
        DispositivoAplicandoPulverizacao dispositivoAplicando;
        DispositivoAplicacao dispositivoControlando;

        /// <summary>
        /// Taken from the first section of the controlling device, with a 1 metre fallback for the
        /// width and 0 metres for the offsets. The load writes these fields directly, so it raises
        /// no PropertyChanged for them.
        /// </summary>
        Metre larguraDeAplicacao;
        Metre deslocamentoXGps;
        Metre deslocamentoYGps;

        /// <summary>
        /// Flipped only by InicarPararSimulacao, after the start or stop step reports success.
        /// </summary>
        bool operando;

        Point2D posicaoGPS;
        double headingGPS;
        float velocidade;
        /// <summary>
        /// Created once in the constructor and exposed without a setter, so anything bound to it
        /// keeps the same collection instance.
        /// </summary>
        ObservableCollection<GeoPolygon2D> telemetriasContinuas;

        /// <summary>
        /// Only stores the dependencies and creates the device monitor. Nothing is loaded until
        /// InicializarControlador is called with a session.
        /// </summary>
        public SprayerViewModel(Bus bus, MessageDialog messagedialog, NavigationController navigationController, PreferencesStorage<ConfiguracoesDispositivo> preferencesStorage, SynchronizationContext synchronizationContext)
            : base(bus, messagedialog, navigationController)
        {
            this.preferencesStorage = preferencesStorage;
            this.synchronizationContext = synchronizationContext;
            this.telemetriasContinuas = new ObservableCollection<GeoPolygon2D>();
            this.MonitorDispositivos = new MonitorDispositivos(bus, synchronizationContext);
        }
        public SessaoDoDispositivo SessaoDoDispositivo => this.sessaoDoDispositivo;
        /// <summary>
        /// Assigned once, in the constructor, through the private setter.
        /// </summary>
        public MonitorDispositivos MonitorDispositivos
        {
            get { return this.monitorDispositivos; }
            private set { if (Equals(this.monitorDispositivos, value)) return; this.monitorDispositivos = value; this.OnPropertyChanged(nameof(this.MonitorDispositivos)); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private global::Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao.MonitorDispositivos monitorDispositivos;
        /// <summary>
        /// A public, settable controller type. The Carregar methods ignore it and pick the
        /// controller type from the application device's configuration instead.
        /// </summary>
        public IdentidadeTipoControladorPulverizacao IdentidadeTipoControlador
        {
            get { return this.identidadeTipoControlador; }
            set { if (this.identidadeTipoControlador == value) return; this.identidadeTipoControlador = value; this.OnPropertyChanged(nameof(IdentidadeTipoControlador)); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IdentidadeTipoControladorPulverizacao identidadeTipoControlador;
        /// <summary>
        /// Set from the ObterTrabalho reply in InicializarControlador. When the reply carries a
        /// warning, it keeps its earlier value, which is null on the first call.
        /// </summary>
        public Trabalho TrabalhoSelecionado
        {
            get { return this.trabalhoSelecionado; }
            private set { if (Equals(this.trabalhoSelecionado, value)) return; this.trabalhoSelecionado = value; this.OnPropertyChanged(nameof(TrabalhoSelecionado)); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private global::Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados.Trabalho trabalhoSelecionado;
        /// <summary>
        /// Rebuilt as a new polygon map on every InicializarControlador call, replacing the
        /// previous map.
        /// </summary>
        public ShapeMap ContornoDoTalhao
        {
            get { return this.contornoDoTalhao; }
            private set { if (Equals(this.contornoDoTalhao, value)) return; this.contornoDoTalhao = value; this.OnPropertyChanged(nameof(ContornoDoTalhao)); }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private global::Solribex.Mathematics.Model.GeoMapping.ShapeMap contornoDoTalhao;
        public bool Operando
        {
            get
            {
                return operando;
            }
            set
            {
                if (operando == value)
                    return;
                operando = value;
                OnPropertyChanged(nameof(Operando));
            }
        }
        /// <summary>
        /// Compared with the default equality comparer, so assigning a point equal to the current
        /// one raises no PropertyChanged.
        /// </summary>
        public Point2D PosicaoGPS
        {
            get
            {
                return posicaoGPS;
            }
            set
            {
                if (EqualityComparer<Point2D>.Default.Equals(posicaoGPS, value))
                    return;
                posicaoGPS = value;
                OnPropertyChanged(nameof(PosicaoGPS));
            }
        }
        /// <summary>
        /// Compared with ==, so assigning NaN counts as a change every time (NaN never equals NaN)
        /// and raises PropertyChanged on each assignment.
        /// </summary>
        public double HeadingGPS
        {
            get
            {
                return headingGPS;
            }
            set
            {
                if (headingGPS == value)
                    return;
                headingGPS = value;
                OnPropertyChanged(nameof(HeadingGPS));
            }
        }
        public float Velocidade
        {
            get
            {
                return velocidade;
            }
            set
            {
                if (velocidade == value)
                    return;
                velocidade = value;
                OnPropertyChanged(nameof(Velocidade));
            }
        }
        public ObservableCollection<GeoPolygon2D> TelemetriasContinuas
        {
            get
            {
                return telemetriasContinuas;
            }
        }
        /// <summary>
        /// Set only from within this class. The comparison goes through the getter, which returns
        /// the field the Carregar method has just filled with the fetched record, so the clone
        /// assigned next is compared against that record.
        /// </summary>
        public DispositivoAplicativoSprayer DispositivoAplicativo
        {
            get
            {
                return dispositivoAplicativo;
            }
            private set
            {
                if (DispositivoAplicativo == value)
                    return;
                dispositivoAplicativo = value;
                OnPropertyChanged(nameof(DispositivoAplicativo));
            }
        }
        /// <summary>
        /// Same setter shape as DispositivoAplicativo. CarregarDispositivoAplicando assigns a clone
        /// of the record it fetched.
        /// </summary>
        public DispositivoAplicandoPulverizacao DispositivoAplicando
        {
            get
            {
                return dispositivoAplicando;
            }
            private set
            {
                if (DispositivoAplicando == value)
                    return;
                dispositivoAplicando = value;
                OnPropertyChanged(nameof(DispositivoAplicando));
            }
        }
        /// <summary>
        /// The getter returns the field, so after CarregarDispositivoControlando assigns the clone,
        /// the speed defaults it then writes land on the same object that both the property and the
        /// field refer to.
        /// </summary>
        public DispositivoAplicacao DispositivoControlando
        {
            get
            {
                return dispositivoControlando;
            }
            private set
            {
                if (DispositivoControlando == value)
                    return;
                dispositivoControlando = value;
                OnPropertyChanged(nameof(DispositivoControlando));
            }
        }

        /// <summary>
        /// Each Clone property holds the edited copy that the matching Alterar method sends through
        /// its repository. After a save with no warning, that copy becomes the current device
        /// property.
        /// </summary>
        public DispositivoAplicativoSprayer DispositivoAplicativoClone { get => dispositivoAplicativoClone; private set { if (this.DispositivoAplicativoClone == value) return; dispositivoAplicativoClone = value; this.OnPropertyChanged(nameof(DispositivoAplicativoClone)); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private global::Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo.DispositivoAplicativo<global::Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.Aplicativos.ParametrosAplicativoSprayer> dispositivoAplicativoClone;
        public DispositivoAplicandoPulverizacao DispositivoAplicandoClone { get => dispositivoAplicandoClone; private set { if (this.DispositivoAplicandoClone == value) return; dispositivoAplicandoClone = value; this.OnPropertyChanged(nameof(DispositivoAplicandoClone)); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private global::Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando.DispositivoAplicando<global::Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores.MetasSensorPulverizacao, global::Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes.MetasAlarmePulverizacao, global::Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores.MetasIndicadorPulverizacao, global::Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao.ParametroTipoAplicacaoPulverizacao> dispositivoAplicandoClone;
        public DispositivoAplicacao DispositivoControlandoClone { get => dispositivoControlandoClone; private set { if (this.DispositivoControlandoClone == value) return; dispositivoControlandoClone = value; this.OnPropertyChanged(nameof(DispositivoControlandoClone)); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private global::Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando.DispositivoControlando<global::Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao.ParametroTipoAplicacaoPulverizacao> dispositivoControlandoClone;
        public Metre LarguraDeAplicacao
        {
            get
            {
                return larguraDeAplicacao;
            }
            set
            {
                if (larguraDeAplicacao == value)
                    return;
                larguraDeAplicacao = value;
                OnPropertyChanged(nameof(LarguraDeAplicacao));
            }
        }
        public Metre DeslocamentoXGps
        {
            get
            {
                return deslocamentoXGps;
            }
            set
            {
                if (deslocamentoXGps == value)
                    return;
                deslocamentoXGps = value;
                OnPropertyChanged(nameof(DeslocamentoXGps));
            }
        }
        public Metre DeslocamentoYGps
        {
            get
            {
                return deslocamentoYGps;
            }
            set
            {
                if (deslocamentoYGps == value)
                    return;
                deslocamentoYGps = value;
                OnPropertyChanged(nameof(DeslocamentoYGps));
            }
        }
        /// <summary>
        /// Set by IniciarSimulacao from the controller the bus returns after starting.
        /// FinalizarSimulacao does not clear it.
        /// </summary>
        public Controlador Controlador { get => controlador; set { if (Equals(this.controlador, value)) return; controlador = value; this.OnPropertyChanged(nameof(Controlador)); } }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private global::Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores.Controlador controlador;
        /// <summary>
        /// The steps carry on past failures. A failed monitor start only shows an error and skips
        /// the CollectionChanged subscription. A missing job leaves the boundary shape empty. A
        /// failed application load skips only the controlling-device load. Calling it again
        /// replaces the session and the bus handlers, but each successful monitor start adds the
        /// CollectionChanged handler once more.
        /// </summary>
        public async Task InicializarControlador(SessaoDoDispositivo sessaoDoDispositivo)
        {
            Requires.NotNull(sessaoDoDispositivo, nameof(sessaoDoDispositivo));
            this.sessaoDoDispositivo = sessaoDoDispositivo;

            var resultado = await MonitorDispositivos.Iniciar(sessaoDoDispositivo.Identidade.IdentidadeDispositivo, CancellationToken.None).WithSync();
            if (!resultado)
            {
                await this.MessageDialog.ShowAsync("Erro ao iniciar Monitor de Dispositivos", default(string), EventLevel.Error).WithSync();
            }
            else
            {
                MonitorDispositivos.MonitorDispositivosTrabalhandoPorAplicacao.DispositivosTrabalhandoPorAplicacao.CollectionChanged += this.DispositivosTrabalhandoPorAplicacao_CollectionChanged;
            }

            // The defaults are written only when the settings file is missing; an existing file is
            // left as it is.
            if (!preferencesStorage.FileExists())
                await preferencesStorage.WriteFileAsync(new ConfiguracoesDispositivo(), CancellationToken.None).WithSync();

            // Carregar Trabalho Selecionado
            var resultadoObterTrabalho = await Bus.Send(new ObterTrabalho(sessaoDoDispositivo.Identidade.IdentidadeDispositivo, sessaoDoDispositivo.IdentidadeTrabalho)).WithSync();

            // Only a successful reply updates TrabalhoSelecionado. The warning is discarded, and
            // the boundary below uses whichever job the property already holds.
            if (resultadoObterTrabalho.TryGetValue(out Trabalho trabalhoObtido, out AvisosTrabalho _))
                TrabalhoSelecionado = trabalhoObtido;

            // Carregar Contorno Do Talhão
            ContornoDoTalhao = new ShapeMap(ShapeType.Polygon);
            // The boundary map holds one polygon shape whose outline is the job's contour
            // converted to degrees; without a job the shape stays empty.
            Shape shapeContornoDoTalhao = ContornoDoTalhao.NewShape();
            ContornoDoTalhao.Shapes.Add(shapeContornoDoTalhao);
            if (TrabalhoSelecionado != null)
                ((PolygonShape)shapeContornoDoTalhao).Polygons.Add(TrabalhoSelecionado.Contorno.ToDegreePolygon());

            //Carregar Dispositivo Aplicativo Sprayer
            var aplicativoCarregado = await CarregarDispositivoAplicativo().WithSync();
            // Carregar Dispositivo Aplicando Pulverizacao
            await CarregarDispositivoAplicando().WithSync();
            // Carregar Dispositivo Controlando Pulverizacao, which needs the application device
            if (aplicativoCarregado) await CarregarDispositivoControlando().WithSync();

            // Registrar eventos
            if (eventosAssinados != null) eventosAssinados.Dispose();
            // Registered only after the loads above, because each handler reads the identity of a
            // loaded device field.
            eventosAssinados = new DisposableContainer(
                Bus.RegisterEventHandler<DispositivoControlandoAlterado>(this.DispositivoControlandoAlterado),
                Bus.RegisterEventHandler<DispositivoAplicativoAlterado>(this.DispositivoAplicativoAlterado),
                Bus.RegisterEventHandler<DispositivoAplicandoAlterado>(this.DispositivoAplicandoAlterado));

            // Switches the simulated precise position sensor on (second argument true). Dispose
            // sends the same command with false.
            AlterarSensorPosicaoPrecisoFligthGear comandoAlterarSensorLocalizacaoPreciso = new AlterarSensorPosicaoPrecisoFligthGear(sessaoDoDispositivo.Identidade.IdentidadeDispositivo, true, "127.0.0.1", true);
            var avisosComponenteSimulado = await Bus.Send(comandoAlterarSensorLocalizacaoPreciso).WithSync();
            // Any warning other than Nenhum is shown as an error. The loads and registrations
            // above stay as they are; nothing is undone.
            if (avisosComponenteSimulado != AvisosComponenteSimulado.Nenhum)
                await this.MessageDialog.ShowAsync("Erro ao iniciar sensor de posição preciso", default, EventLevel.Error).WithSync();

        }

        /// <summary>
        /// Starts the controller when not operating and stops it otherwise. Operando flips only if
        /// that step returns true, so after a failure the screen keeps its previous state and the
        /// next call retries the same step.
        /// </summary>
        public async Task InicarPararSimulacao()
        {
            if (!Operando)
            {
                if (!await IniciarSimulacao().WithSync())
                {
                    return;
                }
            }
            else
            {
                if (!await FinalizarSimulacao().WithSync())
                {
                    return;
                }
            }

            Operando = !Operando;
        }

        bool disposed = false;
        /// <summary>
        /// Being async void, it returns to its caller before the sensor command finishes.
        /// eventosAssinados is disposed only after that command's reply arrives, so bus events can
        /// still reach the handlers until then.
        /// </summary>
        protected virtual async void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // Set first, so a second call during the await below does nothing.
                disposed = true;
                // Turns the simulated position sensor off, if a session turned it on, before the
                // event subscriptions are released. Both happen only once, guarded by disposed.
                if (sessaoDoDispositivo != null)
                {
                    AlterarSensorPosicaoPrecisoFligthGear comandoAlterarSensorLocalizacaoPreciso = new AlterarSensorPosicaoPrecisoFligthGear(sessaoDoDispositivo.Identidade.IdentidadeDispositivo, false, "127.0.0.1", true);
                    var avisosComponenteSimulado = await Bus.Send(comandoAlterarSensorLocalizacaoPreciso).WithSync();
                }
                eventosAssinados?.Dispose();
            }
        }

        /// <summary>
        /// Reloads all three records only when the changed application device has the same identity
        /// as the loaded one. Null notifications and changes to other devices are ignored.
        /// </summary>
        async Task DispositivoAplicativoAlterado(DispositivoAplicativoAlterado notification, CancellationToken cancellationToken)
        {
            if (notification != null && notification.DispositivoAplicativo.Identidade == this.dispositivoAplicativo.Identidade)
                await RecarregarDados().WithSync();
        }

        /// <summary>
        /// Same filter as DispositivoAplicativoAlterado, keyed on the applying device. A match
        /// reloads all three records, not only this one.
        /// </summary>
        async Task DispositivoAplicandoAlterado(DispositivoAplicandoAlterado notification, CancellationToken cancellationToken)
        {
            if (notification != null && notification.DispositivoAplicando.Identidade == this.dispositivoAplicando.Identidade)
                await RecarregarDados().WithSync();
        }

        /// <summary>
        /// Same filter, keyed on the controlling device, whose controller type was chosen from the
        /// application configuration when it was loaded.
        /// </summary>
        async Task DispositivoControlandoAlterado(DispositivoControlandoAlterado notification, CancellationToken cancellationToken)
        {
            if (notification != null && notification.DispositivoControlando.Identidade == this.dispositivoControlando.Identidade)
                await RecarregarDados().WithSync();
        }

        /// <summary>
        /// Order matters: CarregarDispositivoControlando reads
        /// dispositivoAplicativo.ConfiguracaoPadrao to pick the controller type, so the application
        /// device must be loaded before the controlling device, and without it that step is skipped.
        /// </summary>
        async Task RecarregarDados()
        {
            // Carregar Dispositivo Aplicativo Sprayer
            var aplicativoCarregado = await CarregarDispositivoAplicativo().WithSync();
            // Carregar Dispositivo Aplicando Pulverizacao
            await CarregarDispositivoAplicando().WithSync();
            // Carregar Dispositivo Controlando Pulverizacao
            if (aplicativoCarregado) await CarregarDispositivoControlando().WithSync();
        }

        Task AlterarTipoControlador()
        {
            if (this.dispositivoControlando.Identidade.IdentidadeTipoControlador.Valor == (int)IdentidadeTipoControlador)
            {
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends the edited clone to the repository under the clone's own device identity. On any
        /// warning the current DispositivoControlando is left unchanged and the clone keeps its
        /// edits; only a save with no warning promotes the clone.
        /// </summary>
        async Task AlterarDispositivoControlando()
        {
            // Alterar Dispositivo Controlando
            AvisosDispositivoControlando returno = await RepositorioDispositivoControlandoPulverizacao.Alterar(Bus, this.dispositivoControlandoClone.Identidade.IdentidadeDispositivo, this.dispositivoControlandoClone).WithSync();
            if (returno != AvisosDispositivoControlando.Nenhum)
            {
                await this.MessageDialog.ShowAsync($"Erro ao Alterar Dispositivo Controlando Pulverizacao: {returno}", default, EventLevel.Error).WithSync();
            }
            else DispositivoControlando = DispositivoControlandoClone;
        }

        /// <summary>
        /// Same save-then-promote flow as AlterarDispositivoControlando, applied to the sprayer
        /// application device.
        /// </summary>
        async Task AlterarDispositivoAplicativo()
        {
            // Alterar Dispositivo Aplicativo
            AvisosDispositivoAplicativo returno = await RepositorioDispositivoAplicativoSprayer.Alterar(Bus, this.dispositivoAplicativoClone.Identidade.IdentidadeDispositivo, this.dispositivoAplicativoClone).WithSync();
            if (returno != AvisosDispositivoAplicativo.Nenhum)
            {
                await this.MessageDialog.ShowAsync($"Erro ao Alterar Dispositivo Aplicativo Sprayer: {returno}", default, EventLevel.Error).WithSync();
            }
            else DispositivoAplicativo = DispositivoAplicativoClone;
        }

        /// <summary>
        /// Same save-then-promote flow, applied to the applying device. The warning's name is
        /// included in the error text.
        /// </summary>
        async Task AlterarDispositivoAplicando()
        {
            // Alterar Dispositivo Aplicando
            AvisosDispositivoAplicando returno = await RepositorioDispositivoAplicandoPulverizacao.Alterar(Bus, this.dispositivoAplicandoClone.Identidade.IdentidadeDispositivo, this.dispositivoAplicandoClone).WithSync();
            if (returno != AvisosDispositivoAplicando.Nenhum)
            {
                await this.MessageDialog.ShowAsync($"Erro ao Alterar Dispositivo Aplicando Pulverizacao: {returno}", default, EventLevel.Error).WithSync();
            }
            else DispositivoAplicando = DispositivoAplicandoClone;
        }

        /// <summary>
        /// Returns false only when both lookups fail. It first asks for an existing record keyed by
        /// the session's device and the Sprayer application. On any warning it falls back to
        /// ObterOuInicializar, which can create the record. The out parameter writes the field
        /// first; the setter then compares the clone with that record and, when they differ,
        /// replaces the field with the clone and notifies.
        /// </summary>
        async Task<bool> CarregarDispositivoAplicativo()
        {
            // Carregar Dispositivo Aplicativo Sprayer
            var resultadoObterApenasDispositivoAplicativo = await RepositorioDispositivoAplicativo.ObterApenas<ParametrosAplicativoSprayer>(Bus, this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, new IdentidadeDispositivoAplicativo(this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, FabricaIdentidadeAplicativo.Sprayer), CancellationToken.None).WithSync();

            if (resultadoObterApenasDispositivoAplicativo.TryGetValue(out dispositivoAplicativo, out AvisosDispositivoAplicativo avisosDispositivoAplicativo))
            {
            }
            else
            {
                var resultadoObterOuInicializarDispositivoAplicativo = await RepositorioDispositivoAplicativoSprayer.ObterOuInicializar(Bus, this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo).WithSync();
                if (!resultadoObterOuInicializarDispositivoAplicativo.TryGetValue(out dispositivoAplicativo, out avisosDispositivoAplicativo))
                {
                    await this.MessageDialog.ShowAsync($"Erro ao obter dispositivo aplicando: {avisosDispositivoAplicativo}", default, EventLevel.Error).WithSync();
                    return false;
                }
            }

            this.DispositivoAplicativo = dispositivoAplicativo.Clone();
            return true;
        }
        /// <summary>
        /// Same two-step lookup as CarregarDispositivoAplicativo, here for the record keyed by the
        /// Pulverizacao application type. Any warning from the first lookup, not only a missing
        /// item, leads to ObterOuInicializar.
        /// </summary>
        async Task<bool> CarregarDispositivoAplicando()
        {
            var resultadoObterApenasDispositivoAplicando = await RepositorioDispositivoAplicando.ObterApenas<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao>(Bus, this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, new IdentidadeDispositivoAplicando(this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, FabricaIdentidadeTipoAplicacao.Pulverizacao), CancellationToken.None).WithSync();

            if (resultadoObterApenasDispositivoAplicando.TryGetValue(out dispositivoAplicando, out AvisosDispositivoAplicando avisosDispositivoAplicando))
            {

            }
            else
            {
                var resultadoObterOuInicializarDispositivoAplicando = await RepositorioDispositivoAplicandoPulverizacao.ObterOuInicializar(Bus, this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo).WithSync();
                if (!resultadoObterOuInicializarDispositivoAplicando.TryGetValue(out dispositivoAplicando, out avisosDispositivoAplicando))
                {
                    await this.MessageDialog.ShowAsync($"Erro ao obter dispositivo aplicando: {avisosDispositivoAplicando}", default, EventLevel.Error).WithSync();
                    return false;
                }
            }

            DispositivoAplicando = dispositivoAplicando.Clone();
            return true;
        }

        /// <summary>
        /// Needs dispositivoAplicativo already loaded, because the controller type comes from its
        /// default configuration. Three configurations map to a type; any other value keeps
        /// default(IdentidadeTipoControladorPulverizacao). Unlike the other loads, only
        /// ItemNaoEncontrado leads to creation. Any other warning is shown and returns false before
        /// the speeds, width and offsets are touched.
        /// </summary>
        async Task<bool> CarregarDispositivoControlando()
        {
            IdentidadeTipoControladorPulverizacao identidadeTipoControladorSelecionado = default(IdentidadeTipoControladorPulverizacao);

            // For example, a configuration stored as ConfiguracaoSprayerPadraoPStarSemSecoes
            // selects ControladorPulverizacaoPStarSemSecoes. That type's byte goes into the
            // IdentidadeTipoControlador used for the lookup below.
            if (dispositivoAplicativo.ConfiguracaoPadrao.Valor == (byte)IdentidadeConfiguracaoAplicativoSprayer.ConfiguracaoSprayerPadraoSemOpcionais)
            {
                identidadeTipoControladorSelecionado = IdentidadeTipoControladorPulverizacao.ControladorPulverizacaoPonteHSemFB;
            }
            else if (dispositivoAplicativo.ConfiguracaoPadrao.Valor == (byte)IdentidadeConfiguracaoAplicativoSprayer.ConfiguracaoSprayerPadraoComTelemetriaContinuaSemSecoes)
            {
                identidadeTipoControladorSelecionado = IdentidadeTipoControladorPulverizacao.ControladorPulverizacaoPonteHSemFBSemSecoesComTA;
            }
            else if (dispositivoAplicativo.ConfiguracaoPadrao.Valor == (byte)IdentidadeConfiguracaoAplicativoSprayer.ConfiguracaoSprayerPadraoPStarSemSecoes)
            {
                identidadeTipoControladorSelecionado = IdentidadeTipoControladorPulverizacao.ControladorPulverizacaoPStarSemSecoes;
            }

            // Carregar Dispositivo Controlando Pulverizacao       
            var resultadoObterApenasDispositivoControlando = await RepositorioDispositivoControlando.ObterApenas<ParametroTipoAplicacaoPulverizacao>(Bus, this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, new IdentidadeDispositivoControlando(this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)identidadeTipoControladorSelecionado)), CancellationToken.None).WithSync();

            if (resultadoObterApenasDispositivoControlando.TryGetValue(out dispositivoControlando, out AvisosDispositivoControlando avisosDispositivoControlando))
            {

            }
            else if (avisosDispositivoControlando == AvisosDispositivoControlando.ItemNaoEncontrado)
            {
                // When the device is not stored yet, it is created for the selected type with one
                // section 1 metre wide. Only a failure here aborts the load.
                var resultadoObterOuInicializarDispositivoControlando = await RepositorioDispositivoControlandoPulverizacao.ObterOuInicializar(Bus, this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, identidadeTipoControladorSelecionado, new Metre[] { new Metre(1) }).WithSync();
                if (!resultadoObterOuInicializarDispositivoControlando.TryGetValue(out dispositivoControlando, out avisosDispositivoControlando))
                {
                    await this.MessageDialog.ShowAsync($"Erro ao obter dispositivo controlando: {avisosDispositivoControlando}", default, EventLevel.Error).WithSync();
                    return false;
                }
            }
            else
            {
                await this.MessageDialog.ShowAsync($"Erro ao obter dispositivo controlando: {avisosDispositivoControlando}", default, EventLevel.Error).WithSync();
                return false;
            }

            DispositivoControlando = dispositivoControlando.Clone();

            // Null speed limits become 0 km/h on the object held by the property. No repository
            // call is made here, so the stored record is not written.
            if (!DispositivoControlando.Parametros.VelocidadeMinima.HasValue)
                DispositivoControlando.Parametros.VelocidadeMinima = new KilometrePerHour(0);
            if (!DispositivoControlando.Parametros.VelocidadeMaxima.HasValue)
                DispositivoControlando.Parametros.VelocidadeMaxima = new KilometrePerHour(0);


            // Only the first section supplies the width and GPS offsets. With no sections, the
            // fields keep the values from an earlier load, and the fallbacks below apply only if
            // those are still default.
            if (this.DispositivoControlando.Secoes.Count > 0)
            {
                larguraDeAplicacao = this.DispositivoControlando.Secoes[0].Largura;
                deslocamentoXGps = this.DispositivoControlando.Secoes[0].Deslocamento.X;
                deslocamentoYGps = this.DispositivoControlando.Secoes[0].Deslocamento.Y;
            }

            // For example, a record just created with one 1 metre section yields a width of 1 m
            // directly. A section whose width is the default Metre is replaced with 1 m, and
            // default offsets with 0 m.
            if (larguraDeAplicacao == default(Metre))
                larguraDeAplicacao = new Metre(1);
            if (deslocamentoXGps == default(Metre))
                deslocamentoXGps = new Metre(0);
            if (deslocamentoYGps == default(Metre))
                deslocamentoYGps = new Metre(0);

            return true;
        }

        /// <summary>
        /// Starts the H-bridge controller for this device and session, then reads it back.
        /// ControladorJaIniciado is accepted like Nenhum, so starting twice still goes on to read
        /// the controller. On success Controlador is set and a dialog shows the identity as
        /// device:controller type-application type; true is returned only after that dialog task
        /// completes.
        /// </summary>
        async Task<bool> IniciarSimulacao()
        {
            IdentidadeConfiguracaoAplicativoSprayer identidadeConfiguracaoAplicativoSprayer = (IdentidadeConfiguracaoAplicativoSprayer)dispositivoAplicativo.ConfiguracaoPadrao.Valor;

            // obter controlador
            IniciarControlador<AvisosPulverizacaoPonteH> comandoIniciarControladorPulverizacaoPonteH = new IniciarControlador<AvisosPulverizacaoPonteH>(this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, this.SessaoDoDispositivo, true);
            var returnoIniciarPulverizacaoPonteH = await Bus.Send(comandoIniciarControladorPulverizacaoPonteH).WithSync();
            if (!(returnoIniciarPulverizacaoPonteH == AvisosPulverizacaoPonteH.Nenhum ||
                returnoIniciarPulverizacaoPonteH == AvisosPulverizacaoPonteH.ControladorJaIniciado))
            {
                await this.MessageDialog.ShowAsync($"{returnoIniciarPulverizacaoPonteH.ToString()}", "Erro Inicializar", EventLevel.Error).WithSync();
                return false;
            }
            var comandoObterControlador = ObterControlador.Criar<AvisosPulverizacaoPonteH>(this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo);

            var resultadoObterControlador = await Bus.Send(comandoObterControlador).WithSync();
            if (resultadoObterControlador.TryGetValue(out Controlador controladorObtido, out AvisosControlador avisosControlador))
            {
                Controlador = controladorObtido;
                await this.MessageDialog.ShowAsync($"Controlador Identidade: {controladorObtido.Identidade.IdentidadeDispositivo.Valor}:{this.Controlador.Identidade.IdentidadeTipoControlador.Valor}-{this.Controlador.Identidade.IdentidadeTipoControlador.IdentidadeTipoAplicacao.Valor} Inicializado", "Controlador Inicializado").WithSync();
                return true;
            }
            else
            {
                await this.MessageDialog.ShowAsync($"{avisosControlador.ToString()}", "Erro Obter", EventLevel.Error).WithSync();
                return false;
            }
        }
        /// <summary>
        /// Stops the controller with two ordered commands for the loaded controlling device. First
        /// its status is set to false with LocalControlador.Local, then it is finalized. A warning
        /// from the first returns false without sending the second, so Operando stays true and a
        /// later call sends both again.
        /// </summary>
        async Task<bool> FinalizarSimulacao()
        {
            AlterarStatusControlador comandoAlterarStatusControlador = new AlterarStatusControlador(this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, this.dispositivoControlando.Identidade, false, LocalControlador.Local);
            var avisosControlador = await Bus.Send(comandoAlterarStatusControlador).WithSync();
            if (avisosControlador != AvisosControlador.Nenhum)
            {
                await this.MessageDialog.ShowAsync($"Não foi possível alterar o status do controlador: {avisosControlador}", default, EventLevel.Error).WithSync();
                return false;
            }

            FinalizarControlador comandoFinalizarControlador = new FinalizarControlador(this.sessaoDoDispositivo.Identidade.IdentidadeDispositivo, this.dispositivoControlando.Identidade);
            avisosControlador = await Bus.Send(comandoFinalizarControlador).WithSync();
            if (avisosControlador != AvisosControlador.Nenhum)
            {
                await this.MessageDialog.ShowAsync($"Não foi possível finalizar controlador: {avisosControlador}", default, EventLevel.Error).WithSync();
                return false;
            }

            return true;
        }

        void DispositivosTrabalhandoPorAplicacao_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// The base-class run hooks do no work here; loading happens only through
        /// InicializarControlador.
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
