// Stand-in for the machine platform's controller models (Solribex.Maquina.Controladores
// .ModeloApresentacao.Controladores): what a screen knows of a device's spraying or vehicle
// controller. The commands ask the machine to start, switch or stop the controller; the guidance
// model keeps the guidance lines, points and flags that its commands mark.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao;
using Solribex.Maquina.Controladores.Mensagens.ModuloPulverizacao.ControlandoPulverizacaoPonteH;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Eventos;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Maquina.Mensagens.Registros;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View;

namespace Solribex.Maquina.Controladores.ModeloApresentacao.Controladores
{
    /// <summary>A controller of the session's device, as the screens see it.</summary>
    public abstract class ModeloAplicacaoControlador : INotifyPropertyChanged
    {
        private Controlador controlador;
        private SensoresControlador sensores = new SensoresControlador(null, null, null);
        private IDisposable leituras;

        protected ModeloAplicacaoControlador(Bus bus, MonitorDispositivos monitorDispositivos)
        {
            Bus = bus;
            MonitorDispositivos = monitorDispositivos;
            ComandoInicializar = new SynchronizedCommand(Inicializar, SynchronizationBehavior.WaitPrevious);
            ComandoFinalizar = new SynchronizedCommand(Finalizar, SynchronizationBehavior.WaitPrevious);
            ComandoAlteraStatus = new SynchronizedCommand(AlterarStatus, SynchronizationBehavior.WaitPrevious);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected Bus Bus { get; }

        internal MonitorDispositivos MonitorDispositivos { get; }

        public SessaoDoDispositivo SessaoDoDispositivo { get; private set; }

        /// <summary>The running controller; null while it is stopped.</summary>
        public Controlador Controlador
        {
            get => controlador;
            private set
            {
                controlador = value;
                OnPropertyChanged();
            }
        }

        public SensoresControlador Sensores
        {
            get => sensores;
            private set
            {
                sensores = value;
                OnPropertyChanged();
            }
        }

        /// <summary>The controller that this model drives, on the session's device.</summary>
        public abstract IdentidadeDispositivoControlando Identidade { get; }

        public ICommand ComandoInicializar { get; }
        public ICommand ComandoFinalizar { get; }
        public ICommand ComandoAlteraStatus { get; }

        /// <summary>Has a controller to start; a model for "no controller" has none.</summary>
        protected virtual bool TemControlador => true;

        /// <summary>Takes in the session that the application started with.</summary>
        internal virtual Task Carregar(SessaoDoDispositivo sessaoDoDispositivo)
        {
            SessaoDoDispositivo = sessaoDoDispositivo;
            leituras?.Dispose();
            leituras = Bus.RegisterEventHandler<LeituraSensorPosicao>(NovaLeitura);
            return Task.CompletedTask;
        }

        private Task NovaLeitura(LeituraSensorPosicao leitura, CancellationToken cancellationToken)
        {
            if (leitura.IdentidadeDispositivo == SessaoDoDispositivo?.Identidade.IdentidadeDispositivo)
                Sensores = new SensoresControlador(leitura.Posicao, leitura.Velocidade, leitura.Heading);
            return Task.CompletedTask;
        }

        private async Task Inicializar()
        {
            if (!TemControlador || SessaoDoDispositivo == null) return;
            var dispositivo = SessaoDoDispositivo.Identidade.IdentidadeDispositivo;
            var aviso = await Bus.Send(new IniciarControlador<AvisosPulverizacaoPonteH>(dispositivo, dispositivo, SessaoDoDispositivo, true, Identidade)).ConfigureAwait(true);
            if (aviso != AvisosPulverizacaoPonteH.Nenhum && aviso != AvisosPulverizacaoPonteH.ControladorJaIniciado) return;
            var resultado = await Bus.Send(ObterControlador.Criar<AvisosPulverizacaoPonteH>(dispositivo, dispositivo, Identidade)).ConfigureAwait(true);
            if (resultado.TryGetValue(out var obtido, out _)) Controlador = obtido;
        }

        private async Task Finalizar()
        {
            if (Controlador == null) return;
            var dispositivo = SessaoDoDispositivo.Identidade.IdentidadeDispositivo;
            var aviso = await Bus.Send(new FinalizarControlador(dispositivo, Identidade)).ConfigureAwait(true);
            if (aviso == AvisosControlador.Nenhum) Controlador = null;
        }

        private async Task AlterarStatus()
        {
            if (Controlador == null) return;
            var dispositivo = SessaoDoDispositivo.Identidade.IdentidadeDispositivo;
            await Bus.Send(new AlterarStatusControlador(dispositivo, Identidade, !Controlador.StatusControlador.Status, LocalControlador.Local)).ConfigureAwait(true);
            OnPropertyChanged(nameof(Controlador));
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

namespace Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloPulverizacao
{
    /// <summary>The spraying controller: its job, its stored parameters and its sensors.</summary>
    public abstract class ModeloAplicacaoControladorPulverizacao : ModeloAplicacaoControlador
    {
        private DispositivoControlando<ParametroTipoAplicacaoPulverizacao> dispositivoControlando;
        private Trabalho trabalhoSelecionado;

        protected ModeloAplicacaoControladorPulverizacao(Bus bus, MonitorDispositivos monitorDispositivos) : base(bus, monitorDispositivos)
        {
            ComandoAlteraParametro = new SynchronizedCommand(AlterarParametro, SynchronizationBehavior.WaitPrevious);
        }

        public override IdentidadeDispositivoControlando Identidade => dispositivoControlando?.Identidade;

        public Trabalho TrabalhoSelecionado
        {
            get => trabalhoSelecionado;
            private set
            {
                trabalhoSelecionado = value;
                OnPropertyChanged();
            }
        }

        public ParametroTipoAplicacaoPulverizacao Parametros => dispositivoControlando?.Parametros;

        /// <summary>Saves the parameters as they now stand to the device's record.</summary>
        public ICommand ComandoAlteraParametro { get; }

        internal override async Task Carregar(SessaoDoDispositivo sessaoDoDispositivo)
        {
            await base.Carregar(sessaoDoDispositivo).ConfigureAwait(true);
            if (!TemControlador) return;
            var dispositivo = sessaoDoDispositivo.Identidade.IdentidadeDispositivo;
            var trabalho = await Bus.Send(new ObterTrabalho(dispositivo, sessaoDoDispositivo.IdentidadeTrabalho)).ConfigureAwait(true);
            TrabalhoSelecionado = trabalho.TryGetValue(out var obtido, out _) ? obtido : null;
            var registro = await Bus.Send(new ObterRegistroControlando(dispositivo, FabricaIdentidadeTipoAplicacao.Pulverizacao)).ConfigureAwait(true);
            dispositivoControlando = registro as DispositivoControlando<ParametroTipoAplicacaoPulverizacao>;
            OnPropertyChanged(nameof(Parametros));
        }

        private async Task AlterarParametro()
        {
            if (dispositivoControlando == null) return;
            await RepositorioDispositivoControlandoPulverizacao.Alterar(Bus, SessaoDoDispositivo.Identidade.IdentidadeDispositivo, dispositivoControlando).ConfigureAwait(true);
        }
    }

    public sealed class ModeloAplicacaoControladorPulverizacaoPonteH : ModeloAplicacaoControladorPulverizacao
    {
        public ModeloAplicacaoControladorPulverizacaoPonteH(Bus bus, MonitorDispositivos monitorDispositivos) : base(bus, monitorDispositivos)
        {
        }
    }

    public sealed class ModeloAplicacaoControladorPulverizacaoTransistor : ModeloAplicacaoControladorPulverizacao
    {
        public ModeloAplicacaoControladorPulverizacaoTransistor(Bus bus, MonitorDispositivos monitorDispositivos) : base(bus, monitorDispositivos)
        {
        }
    }

    public sealed class ModeloAplicacaoControladorPulverizacaoIsoBus : ModeloAplicacaoControladorPulverizacao
    {
        public ModeloAplicacaoControladorPulverizacaoIsoBus(Bus bus, MonitorDispositivos monitorDispositivos) : base(bus, monitorDispositivos)
        {
        }
    }

    /// <summary>No spraying controller: the simulated screens work without one.</summary>
    public sealed class ModeloAplicacaoControladorPulverizacaoNenhum : ModeloAplicacaoControladorPulverizacao
    {
        public ModeloAplicacaoControladorPulverizacaoNenhum(Bus bus, MonitorDispositivos monitorDispositivos) : base(bus, monitorDispositivos)
        {
        }

        protected override bool TemControlador => false;
    }
}

namespace Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo
{
    /// <summary>The vehicle's controller.</summary>
    public abstract class ModeloAplicacaoControladorVeiculo : ModeloAplicacaoControlador
    {
        private static readonly IdentidadeTipoControlador TipoVeiculo = new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Veiculo, 1);

        protected ModeloAplicacaoControladorVeiculo(Bus bus, MonitorDispositivos monitorDispositivos) : base(bus, monitorDispositivos)
        {
        }

        public override IdentidadeDispositivoControlando Identidade => SessaoDoDispositivo == null ? null
            : new IdentidadeDispositivoControlando(SessaoDoDispositivo.Identidade.IdentidadeDispositivo, TipoVeiculo);
    }

    /// <summary>
    /// No vehicle: there is no controller to start or switch. The platform's guidance-vehicle
    /// model still takes in the session, so it follows the device's position readings.
    /// </summary>
    public sealed class ModeloAplicacaoControladorVeiculoNenhum : ModeloAplicacaoControladorVeiculo
    {
        private readonly ModeloAplicacaoControladorVeiculoGuia veiculoGuia;

        public ModeloAplicacaoControladorVeiculoNenhum(Bus bus, MonitorDispositivos monitorDispositivos, ModeloAplicacaoControladorVeiculoGuia veiculoGuia) : base(bus, monitorDispositivos)
        {
            this.veiculoGuia = veiculoGuia;
        }

        protected override bool TemControlador => false;

        internal override async Task Carregar(SessaoDoDispositivo sessaoDoDispositivo)
        {
            await base.Carregar(sessaoDoDispositivo).ConfigureAwait(true);
            await veiculoGuia.Carregar(sessaoDoDispositivo).ConfigureAwait(true);
        }
    }

    public enum TipoDeLinhaGuia
    {
        Nenhuma,
        RetaAb,
        CurvaAb,
        CurvaLivre
    }

    /// <summary>
    /// The guidance vehicle: the kind of guidance line, its points A and B, the straight line's
    /// angle and the compass that edits it, the saved lines and the flags marked on the field.
    /// </summary>
    public sealed class ModeloAplicacaoControladorVeiculoGuia : ModeloAplicacaoControladorVeiculo
    {
        private float tiroRetoAngle;
        private float anguloAoAbrirBussola;
        private TipoDeLinhaGuia tipoDeLinha;

        public ModeloAplicacaoControladorVeiculoGuia(Bus bus, MonitorDispositivos monitorDispositivos) : base(bus, monitorDispositivos)
        {
            ComandoTipoDeLinhaRetaAb = new SynchronizedCommand(() => TipoDeLinha = TipoDeLinhaGuia.RetaAb);
            ComandoTipoDeLinhaCurvaAb = new SynchronizedCommand(() => TipoDeLinha = TipoDeLinhaGuia.CurvaAb);
            ComandoTipoDeLinhaCurvaLivre = new SynchronizedCommand(() => TipoDeLinha = TipoDeLinhaGuia.CurvaLivre);
            ComandoMarcarPontoA = new SynchronizedCommand(() =>
            {
                if (Sensores.Posicao == null) return;
                PontoA = Sensores.Posicao;
                PontoACriado?.Invoke(PontoA.Value);
            });
            ComandoMarcarPontoB = new SynchronizedCommand(MarcarPontoB);
            ComandoApagarTiroReto = new SynchronizedCommand(() => PontoA = PontoB = null);
            ComandoAlinharTiroReto = new SynchronizedCommand(() => TiroRetoAngle = Sensores.Heading?.Value ?? TiroRetoAngle);
            ComandoGravarCurvaLivre = new SynchronizedCommand(() => LinhasAbGuardadas.Add($"Curva Livre {LinhasAbGuardadas.Count + 1}"));
            ComandoMarcarBandera = new SynchronizedCommand(() =>
            {
                if (Sensores.Posicao != null) Bandeiras.Add(Sensores.Posicao.Value);
            });
            ComandoAbrirBussolaTiroRecto = new SynchronizedCommand(() => { anguloAoAbrirBussola = TiroRetoAngle; BussolaAberta = true; });
            ComandoFecharBussolaTiroRecto = new SynchronizedCommand(confirmar =>
            {
                if (!BussolaAberta) return;
                if (!(confirmar is true)) TiroRetoAngle = anguloAoAbrirBussola;
                BussolaAberta = false;
            });
            ComandoPintarLinhaAbGuardadaSelecionada = new SynchronizedCommand(() => LinhaAbPintada = LinhaAbGuardadaSelecionada);
        }

        /// <summary>Raised with the point each time point A is marked.</summary>
        public event Action<Position2D> PontoACriado;

        /// <summary>Raised with the point each time point B is marked.</summary>
        public event Action<Position2D> PontoBCriado;

        public TipoDeLinhaGuia TipoDeLinha
        {
            get => tipoDeLinha;
            private set
            {
                tipoDeLinha = value;
                PontoA = PontoB = null;
            }
        }

        public Position2D? PontoA { get; private set; }
        public Position2D? PontoB { get; private set; }
        public bool BussolaAberta { get; private set; }

        /// <summary>The straight line's heading, in degrees.</summary>
        public float TiroRetoAngle
        {
            get => tiroRetoAngle;
            set
            {
                tiroRetoAngle = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<string> LinhasAbGuardadas { get; } = new ObservableCollection<string>();
        public string LinhaAbGuardadaSelecionada { get; set; }
        public string LinhaAbPintada { get; private set; }
        public ObservableCollection<Position2D> Bandeiras { get; } = new ObservableCollection<Position2D>();

        public ICommand ComandoTipoDeLinhaRetaAb { get; }
        public ICommand ComandoTipoDeLinhaCurvaAb { get; }
        public ICommand ComandoTipoDeLinhaCurvaLivre { get; }
        public ICommand ComandoMarcarPontoA { get; }
        public ICommand ComandoMarcarPontoB { get; }
        public ICommand ComandoApagarTiroReto { get; }
        public ICommand ComandoAlinharTiroReto { get; }
        public ICommand ComandoGravarCurvaLivre { get; }
        public ICommand ComandoMarcarBandera { get; }
        public ICommand ComandoAbrirBussolaTiroRecto { get; }
        public ICommand ComandoFecharBussolaTiroRecto { get; }
        public ICommand ComandoPintarLinhaAbGuardadaSelecionada { get; }

        /// <summary>Point B closes an AB line: it is saved, and a straight one sets the angle. Without a reading, nothing is marked.</summary>
        private void MarcarPontoB()
        {
            if (Sensores.Posicao == null) return;
            var a = PontoA;
            PontoB = Sensores.Posicao;
            PontoBCriado?.Invoke(PontoB.Value);
            if (a == null || (TipoDeLinha != TipoDeLinhaGuia.RetaAb && TipoDeLinha != TipoDeLinhaGuia.CurvaAb)) return;
            var reta = TipoDeLinha == TipoDeLinhaGuia.RetaAb;
            LinhasAbGuardadas.Add($"{(reta ? "Reta" : "Curva")} AB {LinhasAbGuardadas.Count + 1}");
            if (reta)
            {
                var b = PontoB.Value;
                var rumo = Math.Atan2(b.Longitude - a.Value.Longitude, b.Latitude - a.Value.Latitude) * 180 / Math.PI;
                TiroRetoAngle = (float)((rumo + 360) % 360);
            }
        }
    }
}
