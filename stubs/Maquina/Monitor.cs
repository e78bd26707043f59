// Stand-in for the machine platform's device monitor (Solribex.Maquina.Controladores.Mensagens
// .ModuloBase.DispositivosTrabalhandoPorAplicacao): once started for a device it follows the
// device's position sensor and gathers the telemetry that the machine records into map layers.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Eventos;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias
{
    /// <summary>Published by the machine when it records a telemetry item for a device.</summary>
    public sealed class TelemetriaRegistrada
    {
        public TelemetriaRegistrada(IdentidadeDispositivo identidadeDispositivo, Telemetria telemetria)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            Telemetria = telemetria;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public Telemetria Telemetria { get; }
    }
}

namespace Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao
{
    /// <summary>Asks for the status of a device's position sensor; null for an unknown device.</summary>
    public sealed class ObterStatusSensorPosicao : IMensagem<StatusSensorPosicao>
    {
        public ObterStatusSensorPosicao(IdentidadeDispositivo identidadeDispositivo) => IdentidadeDispositivo = identidadeDispositivo;

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
    }
}

namespace Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao
{
    using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao;

    public sealed class StatusDispositivoTrabalhando
    {
        public StatusDispositivoTrabalhando(StatusSensorPosicao statusSensorPosicao) => StatusSensorPosicao = statusSensorPosicao;

        public StatusSensorPosicao StatusSensorPosicao { get; }
    }

    /// <summary>A device at work, with the last status of its position sensor.</summary>
    public sealed class DispositivoTrabalhando : INotifyPropertyChanged
    {
        private StatusDispositivoTrabalhando status;

        public DispositivoTrabalhando(IdentidadeDispositivo identidade, StatusSensorPosicao statusSensorPosicao)
        {
            Identidade = identidade;
            status = new StatusDispositivoTrabalhando(statusSensorPosicao);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IdentidadeDispositivo Identidade { get; }

        public StatusDispositivoTrabalhando Status
        {
            get => status;
            internal set
            {
                status = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
            }
        }
    }

    public sealed class MonitorDispositivosTrabalhando
    {
        public DispositivoTrabalhando Selecionado { get; internal set; }
    }

    public sealed class MonitorDispositivosTrabalhandoPorAplicacao
    {
        public ObservableCollection<DispositivoTrabalhando> DispositivosTrabalhandoPorAplicacao { get; } = new ObservableCollection<DispositivoTrabalhando>();
    }

    public class MonitorDispositivos
    {
        private readonly Bus bus;
        private readonly SynchronizationContext synchronizationContext;

        public MonitorDispositivos(Bus bus, SynchronizationContext synchronizationContext)
        {
            this.bus = bus;
            this.synchronizationContext = synchronizationContext;
        }

        public MonitorDispositivosTrabalhando MonitorDispositivosTrabalhando { get; } = new MonitorDispositivosTrabalhando();
        public MonitorDispositivosTrabalhandoPorAplicacao MonitorDispositivosTrabalhandoPorAplicacao { get; } = new MonitorDispositivosTrabalhandoPorAplicacao();

        public ObservableCollection<ColecaoApontamentoAlarme> ColecaoDeColecaoApontamentoAlarme { get; } = new ObservableCollection<ColecaoApontamentoAlarme>();
        public ObservableCollection<ColecaoApontamentoAlarmeResumido> ColecaoDeColecaoApontamentoAlarmeResumido { get; } = new ObservableCollection<ColecaoApontamentoAlarmeResumido>();
        public ObservableCollection<ColecaoTelemetriaPontual> ColecaoDeColecaoTelemetriaPontual { get; } = new ObservableCollection<ColecaoTelemetriaPontual>();
        public ObservableCollection<ColecaoTelemetriaPontualResumida> ColecaoDeColecaoTelemetriaPontualResumida { get; } = new ObservableCollection<ColecaoTelemetriaPontualResumida>();
        public ObservableCollection<ColecaoTelemetriaIntermitente> ColecaoDeColecaoTelemetriaIntermitente { get; } = new ObservableCollection<ColecaoTelemetriaIntermitente>();
        public ObservableCollection<ColecaoTelemetriaIntermitenteResumida> ColecaoDeColecaoTelemetriaIntermitenteResumida { get; } = new ObservableCollection<ColecaoTelemetriaIntermitenteResumida>();
        public ObservableCollection<ColecaoTelemetriaContinua> ColecaoDeColecaoTelemetriaContinua { get; } = new ObservableCollection<ColecaoTelemetriaContinua>();
        public ObservableCollection<ColecaoTelemetriaContinuaResumida> ColecaoDeColecaoTelemetriaContinuaResumida { get; } = new ObservableCollection<ColecaoTelemetriaContinuaResumida>();

        /// <summary>Starts following the device; false when the machine does not know it.</summary>
        public async Task<bool> Iniciar(IdentidadeDispositivo identidadeDispositivo, CancellationToken cancellationToken)
        {
            var status = await bus.Send(new ObterStatusSensorPosicao(identidadeDispositivo), cancellationToken).ConfigureAwait(true);
            if (status == null) return false;
            if (MonitorDispositivosTrabalhando.Selecionado?.Identidade == identidadeDispositivo) return true;
            var dispositivo = new DispositivoTrabalhando(identidadeDispositivo, status);
            MonitorDispositivosTrabalhando.Selecionado = dispositivo;
            MonitorDispositivosTrabalhandoPorAplicacao.DispositivosTrabalhandoPorAplicacao.Add(dispositivo);
            bus.RegisterEventHandler<LeituraSensorPosicao>((leitura, _) =>
            {
                if (leitura.IdentidadeDispositivo == identidadeDispositivo)
                    NaThreadPrincipal(() => dispositivo.Status = new StatusDispositivoTrabalhando(leitura.Status));
                return Task.CompletedTask;
            });
            bus.RegisterEventHandler<TelemetriaRegistrada>((registro, _) =>
            {
                if (registro.IdentidadeDispositivo == identidadeDispositivo)
                    NaThreadPrincipal(() => Adicionar(registro.Telemetria));
                return Task.CompletedTask;
            });
            return true;
        }

        private void Adicionar(Telemetria telemetria)
        {
            switch (telemetria)
            {
                case TelemetriaContinua continua:
                    ColecaoDeColecaoTelemetriaContinua.Add(new ColecaoTelemetriaContinua(new[] { continua }));
                    break;
                case TelemetriaIntermitente intermitente:
                    ColecaoDeColecaoTelemetriaIntermitente.Add(new ColecaoTelemetriaIntermitente(new[] { intermitente }));
                    break;
                case TelemetriaPontual pontual:
                    ColecaoDeColecaoTelemetriaPontual.Add(new ColecaoTelemetriaPontual(new[] { pontual }));
                    break;
            }
        }

        private void NaThreadPrincipal(System.Action acao)
        {
            if (synchronizationContext == null || SynchronizationContext.Current == synchronizationContext) acao();
            else synchronizationContext.Post(_ => acao(), null);
        }
    }
}
