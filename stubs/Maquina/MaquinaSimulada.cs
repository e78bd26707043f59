// Stand-in for the machine itself: its controllers, its device registry, its position sensor
// and the sensor's simulators, which are not rebuilt. It answers on the bus the messages that
// the sprayer screens send, from in-memory state that the host seeds: the open device session,
// the jobs, the device records and the stored telemetry. It keeps every message it answered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Framework.Modelo.Consulta;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.Controladores.Eventos;
using Solribex.Maquina.Controladores.Mensagens.ModuloPulverizacao.ControlandoPulverizacaoPonteH;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Eventos;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado.ModuloBasico;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.TrabalhosPorAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida;
using Solribex.Maquina.Mensagens.Registros;
using Solribex.Mathematics.Model.Dimensions.Angle;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Simulacao
{
    public sealed class MaquinaSimulada
    {
        private readonly Bus bus;
        private readonly List<object> recebidas = new List<object>();
        private readonly Dictionary<IdentidadeTrabalho, Trabalho> trabalhos = new Dictionary<IdentidadeTrabalho, Trabalho>();
        private readonly Dictionary<object, object> registros = new Dictionary<object, object>();
        private readonly List<(IdentidadeTrabalhoPorAplicacao Trabalho, Telemetria Telemetria)> telemetrias = new List<(IdentidadeTrabalhoPorAplicacao, Telemetria)>();
        private readonly Dictionary<IdentidadeDispositivoControlando, Controlador> controladores = new Dictionary<IdentidadeDispositivoControlando, Controlador>();
        private readonly Dictionary<IdentidadeDispositivo, StatusSensorPosicao> sensores = new Dictionary<IdentidadeDispositivo, StatusSensorPosicao>();

        public MaquinaSimulada(Bus bus)
        {
            this.bus = bus;
            Responder<ObterSessaoDoDispositivo, Result<SessaoDoDispositivo, AvisosSessaoDoDispositivo>>(_ =>
                Sessao != null ? Sessao : AvisosSessaoDoDispositivo.SessaoNaoAberta);
            Responder<ObterTrabalho, Result<Trabalho, AvisosTrabalho>>(m =>
                trabalhos.TryGetValue(m.IdentidadeTrabalho, out var trabalho) ? trabalho : AvisosTrabalho.TrabalhoNaoEncontrado);
            Responder<ObterRegistroDispositivo, object>(ObterRegistro);
            Responder<AlterarRegistroDispositivo, bool>(AlterarRegistro);
            Responder<ObterRegistroControlando, object>(m => Copiar(RegistroControlando(m.IdentidadeDispositivo, m.IdentidadeTipoAplicacao)));
            Responder<IniciarControlador<AvisosPulverizacaoPonteH>, AvisosPulverizacaoPonteH>(IniciarControlador);
            Responder<ObterControlador, Result<Controlador, AvisosControlador>>(m =>
                controladores.TryGetValue(m.IdentidadeControlando ?? IdentidadePulverizacao(m.Dispositivo), out var controlador) ? controlador : AvisosControlador.ControladorNaoIniciado);
            Responder<AlterarStatusControlador, AvisosControlador>(AlterarStatus);
            Responder<FinalizarControlador, AvisosControlador>(Finalizar);
            Responder<AlterarSensorPosicaoArquivo, AvisosComponenteSimulado>(m =>
                AlterarSensor(m.IdentidadeDispositivo, SimuladorDeArquivoDisponivel, "Arquivo"));
            Responder<AlterarSensorPosicaoPrecisoSerial, AvisosComponenteSimulado>(m =>
                AlterarSensor(m.IdentidadeDispositivo, true, m.Ativo ? $"Serial {m.Porta} {m.Baudrate} {m.TipoSensor}" : null));
            Responder<AlterarSensorPosicaoPrecisoFligthGear, AvisosComponenteSimulado>(m =>
                AlterarSensor(m.IdentidadeDispositivo, true, m.Ativo ? $"FlightGear {m.Endereco}" : null));
            Responder<ObterStatusSensorPosicao, StatusSensorPosicao>(m => sensores.TryGetValue(m.IdentidadeDispositivo, out var status) ? status : null);
            ResponderTelemetrias<ObterTodasTelemetriasContinuaResumidaPorTrabalhoPorAplicacao, Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados.TelemetriaContinuaResumida>();
            ResponderTelemetrias<ObterTodasTelemetriasIntermitentePorTrabalhoPorAplicacao, Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados.TelemetriaIntermitente>();
            ResponderTelemetrias<ObterTodasTelemetriasIntermitenteResumidaPorTrabalhoPorAplicacao, Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados.TelemetriaIntermitenteResumida>();
            ResponderTelemetrias<ObterTodasTelemetriasPontualPorTrabalhoPorAplicacao, Mensagens.ModuloOperacao.TelemetriasPontual.Dados.TelemetriaPontual>();
            ResponderTelemetrias<ObterTodasTelemetriasPontualResumidaPorTrabalhoPorAplicacao, Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados.TelemetriaPontualResumida>();
        }

        /// <summary>The open device session; null when none is open.</summary>
        public SessaoDoDispositivo Sessao { get; private set; }

        /// <summary>Every message the machine answered, in order.</summary>
        public IReadOnlyList<object> Recebidas => recebidas;

        /// <summary>The running controllers.</summary>
        public IReadOnlyDictionary<IdentidadeDispositivoControlando, Controlador> Controladores => controladores;

        /// <summary>Whether the position sensor's file simulator can be switched on.</summary>
        public bool SimuladorDeArquivoDisponivel { get; set; } = true;

        /// <summary>What feeds the position sensor now; null when nothing does.</summary>
        public string FonteSensorPosicao { get; private set; }

        public void AbrirSessao(SessaoDoDispositivo sessao)
        {
            Sessao = sessao;
            if (!sensores.ContainsKey(sessao.Identidade.IdentidadeDispositivo))
                sensores[sessao.Identidade.IdentidadeDispositivo] = new StatusSensorPosicao();
        }

        public void FecharSessao() => Sessao = null;

        public void AdicionarTrabalho(Trabalho trabalho) => trabalhos[trabalho.Identidade] = trabalho;

        /// <summary>Stores a copy of a device record under its identity.</summary>
        public void GuardarRegistro(object identidade, object registro) => registros[identidade] = Copiar(registro);

        /// <summary>A copy of the record stored under the identity.</summary>
        public T Registro<T>(object identidade) where T : class => registros.TryGetValue(identidade, out var registro) ? Copiar(registro) as T : null;

        /// <summary>Stores a telemetry item of a job and tells the device's monitor of it.</summary>
        public Task RegistrarTelemetria(IdentidadeDispositivo dispositivo, IdentidadeTrabalhoPorAplicacao trabalho, Telemetria telemetria)
        {
            telemetrias.Add((trabalho, telemetria));
            return bus.Publish(new TelemetriaRegistrada(dispositivo, telemetria));
        }

        /// <summary>A reading of the device's position sensor.</summary>
        public Task LerSensorPosicao(IdentidadeDispositivo dispositivo, Position2D posicao, float velocidadeKmh, float heading, byte satelites, short pdop)
        {
            var status = new StatusSensorPosicao { NumSatelites = satelites, PDop = pdop };
            sensores[dispositivo] = status;
            return bus.Publish(new LeituraSensorPosicao(dispositivo, posicao, new KilometrePerHour(velocidadeKmh), new Degree(heading), status));
        }

        private void Responder<TMensagem, TResposta>(Func<TMensagem, TResposta> resposta) where TMensagem : IMensagem<TResposta>
            => bus.RegisterHandler<TMensagem, TResposta>((mensagem, _) =>
            {
                recebidas.Add(mensagem);
                return Task.FromResult(resposta(mensagem));
            });

        private void ResponderTelemetrias<TMensagem, T>()
            where TMensagem : ObterTodasTelemetriasPorTrabalhoPorAplicacao<T>
            where T : Telemetria
            => Responder<TMensagem, Result<PaginaResultado<T>, AvisosTelemetria>>(m =>
            {
                if (!sensores.ContainsKey(m.IdentidadeDispositivo)) return AvisosTelemetria.DispositivoNaoEncontrado;
                var itens = telemetrias.Where(t => t.Trabalho == m.IdentidadeTrabalhoPorAplicacao).Select(t => t.Telemetria).OfType<T>();
                return new PaginaResultado<T>(itens.Skip(m.Inicio).Take(m.Quantidade).ToArray());
            });

        /// <summary>Records go in and out as copies, so that only a save changes what the machine holds.</summary>
        private static object Copiar(object registro) => registro == null ? null : ((dynamic)registro).Clone();

        private object ObterRegistro(ObterRegistroDispositivo mensagem)
        {
            if (registros.TryGetValue(mensagem.Chave, out var registro)) return Copiar(registro);
            if (mensagem.Inicial != null) registros[mensagem.Chave] = Copiar(mensagem.Inicial);
            return mensagem.Inicial;
        }

        private bool AlterarRegistro(AlterarRegistroDispositivo mensagem)
        {
            if (!sensores.ContainsKey(mensagem.IdentidadeDispositivo)) return false;
            registros[mensagem.Chave] = Copiar(mensagem.Registro);
            _ = bus.Publish(mensagem.Evento);
            return true;
        }

        /// <summary>The device's controlling record of an application type; null when it has none.</summary>
        private IDispositivoControlando RegistroControlando(IdentidadeDispositivo dispositivo, IdentidadeTipoAplicacao tipoAplicacao)
            => registros.Values.OfType<IDispositivoControlando>()
                .FirstOrDefault(r => r.Identidade.IdentidadeDispositivo == dispositivo && r.Identidade.IdentidadeTipoControlador.IdentidadeTipoAplicacao == tipoAplicacao);

        /// <summary>The device's spraying controller: the one its controlling record describes.</summary>
        private IdentidadeDispositivoControlando IdentidadePulverizacao(IdentidadeDispositivo dispositivo)
            => RegistroControlando(dispositivo, FabricaIdentidadeTipoAplicacao.Pulverizacao)?.Identidade;

        private AvisosPulverizacaoPonteH IniciarControlador(IniciarControlador<AvisosPulverizacaoPonteH> mensagem)
        {
            var identidade = mensagem.IdentidadeControlando ?? IdentidadePulverizacao(mensagem.Dispositivo);
            if (identidade == null || !sensores.ContainsKey(mensagem.Dispositivo)) return AvisosPulverizacaoPonteH.DispositivoNaoEncontrado;
            if (controladores.ContainsKey(identidade)) return AvisosPulverizacaoPonteH.ControladorJaIniciado;
            var secoes = registros.TryGetValue(identidade, out var registro) && registro is DispositivoControlando<Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao.ParametroTipoAplicacaoPulverizacao> dispositivo
                ? dispositivo.Secoes.Select(s => new SecaoTrabalho(s.Largura))
                : Enumerable.Empty<SecaoTrabalho>();
            controladores[identidade] = new Controlador(identidade, new ConfiguracaoControlador(new SessaoDeTrabalho(secoes)));
            return AvisosPulverizacaoPonteH.Nenhum;
        }

        private AvisosControlador AlterarStatus(AlterarStatusControlador mensagem)
        {
            if (!controladores.TryGetValue(mensagem.IdentidadeControlando, out var controlador)) return AvisosControlador.ControladorNaoIniciado;
            controlador.StatusControlador.Status = mensagem.Status;
            return AvisosControlador.Nenhum;
        }

        private AvisosControlador Finalizar(FinalizarControlador mensagem)
        {
            if (!controladores.Remove(mensagem.IdentidadeControlando)) return AvisosControlador.ControladorNaoIniciado;
            _ = bus.Publish(new ControladorFinalizado(mensagem.IdentidadeControlando));
            return AvisosControlador.Nenhum;
        }

        private AvisosComponenteSimulado AlterarSensor(IdentidadeDispositivo dispositivo, bool disponivel, string fonte)
        {
            if (!sensores.ContainsKey(dispositivo)) return AvisosComponenteSimulado.DispositivoNaoEncontrado;
            if (!disponivel) return AvisosComponenteSimulado.SensorIndisponivel;
            FonteSensorPosicao = fonte;
            return AvisosComponenteSimulado.Nenhum;
        }
    }
}
