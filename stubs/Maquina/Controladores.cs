// Stand-in for the machine platform's controller messages (Solribex.Maquina.*): the running
// controller of a device, the commands that start, switch and stop it, the event raised when it
// has stopped, and the sensor simulator commands. The machine stand-in answers them.
using System.Collections.Generic;
using System.Linq;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores
{
    public sealed class SecaoTrabalho
    {
        public SecaoTrabalho(Metre largura) => Largura = largura;

        public Metre Largura { get; }
    }

    public sealed class SessaoDeTrabalho
    {
        public SessaoDeTrabalho(IEnumerable<SecaoTrabalho> secoes) => Secoes = secoes.ToList();

        public IReadOnlyList<SecaoTrabalho> Secoes { get; }
    }

    public sealed class ConfiguracaoControlador
    {
        public ConfiguracaoControlador(SessaoDeTrabalho sessaoDeTrabalho) => SessaoDeTrabalho = sessaoDeTrabalho;

        public SessaoDeTrabalho SessaoDeTrabalho { get; }
    }

    public sealed class StatusControlador
    {
        /// <summary>True while the controller is applying.</summary>
        public bool Status { get; set; }
    }

    /// <summary>A controller that the machine runs for a device.</summary>
    public sealed class Controlador
    {
        public Controlador(IdentidadeDispositivoControlando identidade, ConfiguracaoControlador configuracaoControlador)
        {
            Identidade = identidade;
            ConfiguracaoControlador = configuracaoControlador;
        }

        public IdentidadeDispositivoControlando Identidade { get; }
        public ConfiguracaoControlador ConfiguracaoControlador { get; }
        public StatusControlador StatusControlador { get; } = new StatusControlador();
    }
}

namespace Solribex.Maquina.Controladores.Mensagens.ModuloPulverizacao.ControlandoPulverizacaoPonteH
{
    public enum AvisosPulverizacaoPonteH
    {
        Nenhum,
        ControladorJaIniciado,
        DispositivoNaoEncontrado
    }
}

namespace Solribex.Maquina.Controladores.Mensagens.ModuloBase.Controladores
{
    using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.Controladores;

    public enum AvisosControlador
    {
        Nenhum,
        ControladorNaoIniciado
    }

    public enum LocalControlador
    {
        Local,
        Remoto
    }

    /// <summary>Starts the controller of a device for the session; TAvisos names its warnings.</summary>
    public sealed class IniciarControlador<TAvisos> : IMensagem<TAvisos>
    {
        public IniciarControlador(IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivo dispositivo, SessaoDoDispositivo sessaoDoDispositivo, bool simulado)
            : this(identidadeDispositivo, dispositivo, sessaoDoDispositivo, simulado, null)
        {
        }

        /// <summary>Starts the given controller; without one, the device's spraying controller.</summary>
        public IniciarControlador(IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivo dispositivo, SessaoDoDispositivo sessaoDoDispositivo, bool simulado, IdentidadeDispositivoControlando identidadeControlando)
        {
            IdentidadeControlando = identidadeControlando;
            IdentidadeDispositivo = identidadeDispositivo;
            Dispositivo = dispositivo;
            SessaoDoDispositivo = sessaoDoDispositivo;
            Simulado = simulado;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public IdentidadeDispositivo Dispositivo { get; }
        public SessaoDoDispositivo SessaoDoDispositivo { get; }
        public bool Simulado { get; }
        public IdentidadeDispositivoControlando IdentidadeControlando { get; }
    }

    public sealed class ObterControlador : IMensagem<Result<Controlador, AvisosControlador>>
    {
        private ObterControlador(IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivo dispositivo, IdentidadeDispositivoControlando identidadeControlando)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            Dispositivo = dispositivo;
            IdentidadeControlando = identidadeControlando;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public IdentidadeDispositivo Dispositivo { get; }
        public IdentidadeDispositivoControlando IdentidadeControlando { get; }

        /// <summary>Asks for the device's spraying controller.</summary>
        public static ObterControlador Criar<TAvisos>(IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivo dispositivo)
            => new ObterControlador(identidadeDispositivo, dispositivo, null);

        /// <summary>Asks for the given controller of the device.</summary>
        public static ObterControlador Criar<TAvisos>(IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivo dispositivo, IdentidadeDispositivoControlando identidadeControlando)
            => new ObterControlador(identidadeDispositivo, dispositivo, identidadeControlando);
    }

    public sealed class AlterarStatusControlador : IMensagem<AvisosControlador>
    {
        public AlterarStatusControlador(IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivoControlando identidadeControlando, bool status, LocalControlador local)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            IdentidadeControlando = identidadeControlando;
            Status = status;
            Local = local;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public IdentidadeDispositivoControlando IdentidadeControlando { get; }
        public bool Status { get; }
        public LocalControlador Local { get; }
    }

    public sealed class FinalizarControlador : IMensagem<AvisosControlador>
    {
        public FinalizarControlador(IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivoControlando identidadeControlando)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            IdentidadeControlando = identidadeControlando;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public IdentidadeDispositivoControlando IdentidadeControlando { get; }
    }
}

namespace Solribex.Maquina.Controladores.Mensagens.ModuloBase.Controladores.Eventos
{
    public sealed class ControladorFinalizado
    {
        public ControladorFinalizado(IdentidadeDispositivoControlando identidadeControlando) => IdentidadeControlando = identidadeControlando;

        public IdentidadeDispositivoControlando IdentidadeControlando { get; }
    }
}

namespace Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado
{
    /// <summary>
    /// The simulator's answer. The success answer has one value under the names that the
    /// platform's versions gave it.
    /// </summary>
    public enum AvisosComponenteSimulado
    {
        Nenhum = 0,
        Aceito = Nenhum,
        Sucesso = Nenhum,
        DispositivoSimuladoAlterado = Nenhum,
        DispositivoNaoEncontrado = 1,
        SensorIndisponivel = 2
    }
}

namespace Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado.ModuloBasico
{
    using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;

    /// <summary>Makes the device's position sensor replay a recorded file.</summary>
    public sealed class AlterarSensorPosicaoArquivo : IMensagem<AvisosComponenteSimulado>
    {
        public AlterarSensorPosicaoArquivo(IdentidadeDispositivo identidadeDispositivo, ushort velocidade, string arquivo)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            Velocidade = velocidade;
            Arquivo = arquivo;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public ushort Velocidade { get; }
        public string Arquivo { get; }
    }

    /// <summary>Opens (Ativo) or closes the device's precise position receiver on a serial port.</summary>
    public sealed class AlterarSensorPosicaoPrecisoSerial : IMensagem<AvisosComponenteSimulado>
    {
        public AlterarSensorPosicaoPrecisoSerial(IdentidadeDispositivo identidadeDispositivo, bool ativo, string porta, uint baudrate, bool preciso, TipoSensorPosicao tipoSensor)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            Ativo = ativo;
            Porta = porta;
            Baudrate = baudrate;
            Preciso = preciso;
            TipoSensor = tipoSensor;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public bool Ativo { get; }
        public string Porta { get; }
        public uint Baudrate { get; }
        public bool Preciso { get; }
        public TipoSensorPosicao TipoSensor { get; }
    }

    /// <summary>Turns on or off the precise position that a flight simulator at an address feeds.</summary>
    public sealed class AlterarSensorPosicaoPrecisoFligthGear : IMensagem<AvisosComponenteSimulado>
    {
        public AlterarSensorPosicaoPrecisoFligthGear(IdentidadeDispositivo identidadeDispositivo, bool ativo, string endereco, bool preciso)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            Ativo = ativo;
            Endereco = endereco;
            Preciso = preciso;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public bool Ativo { get; }
        public string Endereco { get; }
        public bool Preciso { get; }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;

    public enum AvisosSessaoDoDispositivo
    {
        SessaoNaoAberta
    }

    public sealed class ObterSessaoDoDispositivo : IMensagem<Result<SessaoDoDispositivo, AvisosSessaoDoDispositivo>>
    {
    }
}

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos
{
    using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados;

    public enum AvisosTrabalho
    {
        TrabalhoNaoEncontrado
    }

    public sealed class ObterTrabalho : IMensagem<Result<Trabalho, AvisosTrabalho>>
    {
        public ObterTrabalho(IdentidadeDispositivo identidadeDispositivo, IdentidadeTrabalho identidadeTrabalho)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            IdentidadeTrabalho = identidadeTrabalho;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public IdentidadeTrabalho IdentidadeTrabalho { get; }
    }
}
