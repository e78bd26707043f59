// Stand-in for the machine platform's device records, their repositories and change events
// (Solribex.Maquina.Cadastro.* and Solribex.Maquina.Mensagens.*). A repository reads and writes
// a record through the bus; the machine stand-in keeps the records.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo;
using Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo.Eventos;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Eventos;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Eventos;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Maquina.Mensagens.Registros;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.Speed;

namespace Solribex.Maquina.Mensagens.Registros
{
    /// <summary>Reads the record stored under a key; when it is missing, stores Inicial if given.</summary>
    public sealed class ObterRegistroDispositivo : IMensagem<object>
    {
        public ObterRegistroDispositivo(IdentidadeDispositivo identidadeDispositivo, object chave, object inicial)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            Chave = chave;
            Inicial = inicial;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public object Chave { get; }
        public object Inicial { get; }
    }

    /// <summary>Stores a record under its key and publishes the change event.</summary>
    public sealed class AlterarRegistroDispositivo : IMensagem<bool>
    {
        public AlterarRegistroDispositivo(IdentidadeDispositivo identidadeDispositivo, object chave, object registro, object evento)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            Chave = chave;
            Registro = registro;
            Evento = evento;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public object Chave { get; }
        public object Registro { get; }
        public object Evento { get; }
    }

    /// <summary>Reads the device's controlling record of an application type; null when it has none.</summary>
    public sealed class ObterRegistroControlando : IMensagem<object>
    {
        public ObterRegistroControlando(IdentidadeDispositivo identidadeDispositivo, IdentidadeTipoAplicacao identidadeTipoAplicacao)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            IdentidadeTipoAplicacao = identidadeTipoAplicacao;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public IdentidadeTipoAplicacao IdentidadeTipoAplicacao { get; }
    }

    internal static class Repositorio
    {
        public static async Task<Result<T, TAviso>> Obter<T, TAviso>(Bus bus, IdentidadeDispositivo dispositivo, object chave, T inicial, TAviso naoEncontrado)
            where T : class
        {
            var registro = await bus.Send(new ObterRegistroDispositivo(dispositivo, chave, inicial)).ConfigureAwait(true);
            return registro is T encontrado ? Result<T, TAviso>.Sucesso(encontrado) : Result<T, TAviso>.Erro(naoEncontrado);
        }

        public static async Task<TAviso> Alterar<TAviso>(Bus bus, IdentidadeDispositivo dispositivo, object chave, object registro, object evento, TAviso sucesso, TAviso falha)
            => await bus.Send(new AlterarRegistroDispositivo(dispositivo, chave, registro, evento)).ConfigureAwait(true) ? sucesso : falha;
    }
}

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo
{
    public enum AvisosDispositivoAplicativo
    {
        Nenhum,
        ItemNaoEncontrado,
        FalhaAoAlterar
    }
}

namespace Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando
{
    public enum AvisosDispositivoAplicando
    {
        Nenhum,
        ItemNaoEncontrado,
        FalhaAoAlterar
    }
}

namespace Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando
{
    public enum AvisosDispositivoControlando
    {
        Nenhum,
        ItemEncontrado,
        ItemNaoEncontrado,
        FalhaAoAlterar
    }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo
{
    public sealed record ConfiguracaoAplicativo(byte Valor);

    /// <summary>What the change event tells of any application record.</summary>
    public interface IDispositivoAplicativo
    {
        IdentidadeDispositivoAplicativo Identidade { get; }
    }

    public sealed class DispositivoAplicativo<TParametros> : IDispositivoAplicativo
        where TParametros : class
    {
        public DispositivoAplicativo(IdentidadeDispositivoAplicativo identidade, ConfiguracaoAplicativo configuracaoPadrao, TParametros parametros)
        {
            Identidade = identidade;
            ConfiguracaoPadrao = configuracaoPadrao;
            Parametros = parametros;
        }

        public IdentidadeDispositivoAplicativo Identidade { get; }
        public ConfiguracaoAplicativo ConfiguracaoPadrao { get; }
        public TParametros Parametros { get; }

        public DispositivoAplicativo<TParametros> Clone() => new DispositivoAplicativo<TParametros>(Identidade, ConfiguracaoPadrao, Copia.De(Parametros));
    }

    public static class RepositorioDispositivoAplicativo
    {
        public static Task<Result<DispositivoAplicativo<TParametros>, AvisosDispositivoAplicativo>> ObterApenas<TParametros>(Bus bus, IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivoAplicativo identidade, CancellationToken cancellationToken)
            where TParametros : class
            => Repositorio.Obter<DispositivoAplicativo<TParametros>, AvisosDispositivoAplicativo>(bus, identidadeDispositivo, identidade, null, AvisosDispositivoAplicativo.ItemNaoEncontrado);
    }

    /// <summary>A member-wise copy of a parameter object, so a clone can be edited apart.</summary>
    internal static class Copia
    {
        public static T De<T>(T origem) where T : class
            => origem == null ? null : (T)typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(origem, null);
    }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.Aplicativos
{
    public sealed class ParametrosAplicativoSprayer
    {
    }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.ConfiguracaoAplicativos
{
    public enum IdentidadeConfiguracaoAplicativoSprayer : byte
    {
        ConfiguracaoSprayerPadraoSemOpcionais = 1,
        ConfiguracaoSprayerPadraoComTelemetriaContinuaSemSecoes = 2,
        ConfiguracaoSprayerPadraoPStarSemSecoes = 3
    }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.DispositivosAplicativo
{
    using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.Aplicativos;
    using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.ConfiguracaoAplicativos;

    public static class RepositorioDispositivoAplicativoSprayer
    {
        public static Task<Result<DispositivoAplicativo<ParametrosAplicativoSprayer>, AvisosDispositivoAplicativo>> ObterOuInicializar(Bus bus, IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivo dispositivo)
        {
            var identidade = new IdentidadeDispositivoAplicativo(dispositivo, FabricaIdentidadeAplicativo.Sprayer);
            var inicial = new DispositivoAplicativo<ParametrosAplicativoSprayer>(identidade,
                new ConfiguracaoAplicativo((byte)IdentidadeConfiguracaoAplicativoSprayer.ConfiguracaoSprayerPadraoSemOpcionais), new ParametrosAplicativoSprayer());
            return Repositorio.Obter(bus, identidadeDispositivo, identidade, inicial, AvisosDispositivoAplicativo.ItemNaoEncontrado);
        }

        public static Task<AvisosDispositivoAplicativo> Alterar(Bus bus, IdentidadeDispositivo identidadeDispositivo, DispositivoAplicativo<ParametrosAplicativoSprayer> dispositivo)
            => Repositorio.Alterar(bus, identidadeDispositivo, dispositivo.Identidade, dispositivo, new DispositivoAplicativoAlterado(dispositivo), AvisosDispositivoAplicativo.Nenhum, AvisosDispositivoAplicativo.FalhaAoAlterar);
    }
}

namespace Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados
{
    public enum TipoSensorPosicao
    {
        VelocidadeRoda1,
        VelocidadeRoda2,
        LevantamentoPressao3p,
        Gps2,
        Gps3,
        Gps4,
        Tilt,
        Fluxo1,
        Fluxo2,
        RpmMotor1,
        RpmMotor2,
        GeoPrecisa,
        EletronicV2,
        TRIMBLE_BX992
    }

    /// <summary>What the position sensor reports of its fix.</summary>
    public sealed class StatusSensorPosicao
    {
        public byte NumSatelites { get; set; }

        public short PDop { get; set; }
    }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.Aplicativos
{
    using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;

    public sealed class ParametrosAplicativoVeiculo
    {
        public string Porta { get; set; }
        public uint? Baudrate { get; set; }
        public TipoSensorPosicao? TipoAntena { get; set; }
    }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.DispositivoAplicativos
{
    using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.Aplicativos;

    public static class RepositorioDispositivoAplicativoVeiculo
    {
        public static Task<Result<DispositivoAplicativo<ParametrosAplicativoVeiculo>, AvisosDispositivoAplicativo>> ObterOuInicializar(Bus bus, IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivo dispositivo, CancellationToken cancellationToken = default)
        {
            var identidade = new IdentidadeDispositivoAplicativo(dispositivo, FabricaIdentidadeAplicativo.Veiculo);
            var inicial = new DispositivoAplicativo<ParametrosAplicativoVeiculo>(identidade, new ConfiguracaoAplicativo(0), new ParametrosAplicativoVeiculo());
            return Repositorio.Obter(bus, identidadeDispositivo, identidade, inicial, AvisosDispositivoAplicativo.ItemNaoEncontrado);
        }

        public static Task<AvisosDispositivoAplicativo> Alterar(Bus bus, IdentidadeDispositivo identidadeDispositivo, DispositivoAplicativo<ParametrosAplicativoVeiculo> dispositivo, CancellationToken cancellationToken = default)
            => Repositorio.Alterar(bus, identidadeDispositivo, dispositivo.Identidade, dispositivo, new DispositivoAplicativoAlterado(dispositivo), AvisosDispositivoAplicativo.Nenhum, AvisosDispositivoAplicativo.FalhaAoAlterar);
    }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloPlantioMuda.Aplicativos
{
    using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;

    public sealed class ParametrosAplicativoPlantioMuda
    {
        public string Porta { get; set; }
        public uint? Baudrate { get; set; }
        public TipoSensorPosicao? TipoAntena { get; set; }
    }
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloPlantioMuda.DispositivoAplicativos
{
    using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloPlantioMuda.Aplicativos;

    public static class RepositorioDispositivoAplicativoPlantioDeMudas
    {
        public static Task<Result<DispositivoAplicativo<ParametrosAplicativoPlantioMuda>, AvisosDispositivoAplicativo>> ObterOuInicializar(Bus bus, IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivo dispositivo)
        {
            var identidade = new IdentidadeDispositivoAplicativo(dispositivo, FabricaIdentidadeAplicativo.PlantioMuda);
            var inicial = new DispositivoAplicativo<ParametrosAplicativoPlantioMuda>(identidade, new ConfiguracaoAplicativo(0), new ParametrosAplicativoPlantioMuda());
            return Repositorio.Obter(bus, identidadeDispositivo, identidade, inicial, AvisosDispositivoAplicativo.ItemNaoEncontrado);
        }
    }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores
{
    public sealed class MetasSensorPulverizacao
    {
    }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes
{
    public sealed class MetasAlarmePulverizacao
    {
    }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores
{
    public sealed class MetasIndicadorPulverizacao
    {
    }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao
{
    public sealed class ParametroTipoAplicacaoPulverizacao
    {
        public KilometrePerHour? VelocidadeMinima { get; set; }
        public KilometrePerHour? VelocidadeMaxima { get; set; }
        public float? CapacidadeDoTanqueEmLitros { get; set; }
    }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador
{
    public enum IdentidadeTipoControladorPulverizacao : byte
    {
        ControladorPulverizacaoPonteHSemFB = 1,
        ControladorPulverizacaoPonteHSemFBSemSecoesComTA = 2,
        ControladorPulverizacaoPStarSemSecoes = 3
    }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando
{
    /// <summary>What the change event tells of any applying record.</summary>
    public interface IDispositivoAplicando
    {
        IdentidadeDispositivoAplicando Identidade { get; }
    }

    public sealed class DispositivoAplicando<TSensores, TAlarmes, TIndicadores, TParametros> : IDispositivoAplicando
    {
        public DispositivoAplicando(IdentidadeDispositivoAplicando identidade, TSensores sensores, TAlarmes alarmes, TIndicadores indicadores, TParametros parametros)
        {
            Identidade = identidade;
            Sensores = sensores;
            Alarmes = alarmes;
            Indicadores = indicadores;
            Parametros = parametros;
        }

        public IdentidadeDispositivoAplicando Identidade { get; }
        public TSensores Sensores { get; }
        public TAlarmes Alarmes { get; }
        public TIndicadores Indicadores { get; }
        public TParametros Parametros { get; }

        public DispositivoAplicando<TSensores, TAlarmes, TIndicadores, TParametros> Clone()
            => new DispositivoAplicando<TSensores, TAlarmes, TIndicadores, TParametros>(Identidade, Sensores, Alarmes, Indicadores, Parametros);
    }

    public static class RepositorioDispositivoAplicando
    {
        public static Task<Result<DispositivoAplicando<TSensores, TAlarmes, TIndicadores, TParametros>, AvisosDispositivoAplicando>> ObterApenas<TSensores, TAlarmes, TIndicadores, TParametros>(Bus bus, IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivoAplicando identidade, CancellationToken cancellationToken)
            => Repositorio.Obter<DispositivoAplicando<TSensores, TAlarmes, TIndicadores, TParametros>, AvisosDispositivoAplicando>(bus, identidadeDispositivo, identidade, null, AvisosDispositivoAplicando.ItemNaoEncontrado);
    }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosAplicando
{
    using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
    using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
    using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
    using DispositivoAplicandoPulverizacao = Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando.DispositivoAplicando<Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores.MetasSensorPulverizacao, Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes.MetasAlarmePulverizacao, Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores.MetasIndicadorPulverizacao, Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao.ParametroTipoAplicacaoPulverizacao>;

    public static class RepositorioDispositivoAplicandoPulverizacao
    {
        public static Task<Result<DispositivoAplicandoPulverizacao, AvisosDispositivoAplicando>> ObterOuInicializar(Bus bus, IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivo dispositivo)
        {
            var identidade = new IdentidadeDispositivoAplicando(dispositivo, FabricaIdentidadeTipoAplicacao.Pulverizacao);
            var inicial = new DispositivoAplicandoPulverizacao(identidade, new MetasSensorPulverizacao(), new MetasAlarmePulverizacao(), new MetasIndicadorPulverizacao(), new ParametroTipoAplicacaoPulverizacao());
            return Repositorio.Obter(bus, identidadeDispositivo, identidade, inicial, AvisosDispositivoAplicando.ItemNaoEncontrado);
        }

        public static Task<AvisosDispositivoAplicando> Alterar(Bus bus, IdentidadeDispositivo identidadeDispositivo, DispositivoAplicandoPulverizacao dispositivo)
            => Repositorio.Alterar(bus, identidadeDispositivo, dispositivo.Identidade, dispositivo, new DispositivoAplicandoAlterado(dispositivo), AvisosDispositivoAplicando.Nenhum, AvisosDispositivoAplicando.FalhaAoAlterar);
    }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando
{
    /// <summary>Where a section sits relative to the GPS antenna.</summary>
    public sealed class DeslocamentoSecao
    {
        public DeslocamentoSecao(Metre x, Metre y)
        {
            X = x;
            Y = y;
        }

        public Metre X { get; }
        public Metre Y { get; }
    }

    public sealed class SecaoDispositivo
    {
        public SecaoDispositivo(Metre largura, DeslocamentoSecao deslocamento)
        {
            Largura = largura;
            Deslocamento = deslocamento;
        }

        public Metre Largura { get; }
        public DeslocamentoSecao Deslocamento { get; }
    }

    /// <summary>What the change event tells of any controlling record.</summary>
    public interface IDispositivoControlando
    {
        IdentidadeDispositivoControlando Identidade { get; }
    }

    public sealed class DispositivoControlando<TParametros> : IDispositivoControlando
        where TParametros : class
    {
        public DispositivoControlando(IdentidadeDispositivoControlando identidade, TParametros parametros, IEnumerable<SecaoDispositivo> secoes)
        {
            Identidade = identidade;
            Parametros = parametros;
            Secoes = secoes.ToList();
        }

        public IdentidadeDispositivoControlando Identidade { get; }
        public TParametros Parametros { get; }
        public IReadOnlyList<SecaoDispositivo> Secoes { get; }

        public DispositivoControlando<TParametros> Clone() => new DispositivoControlando<TParametros>(Identidade, Copia.De(Parametros), Secoes);
    }

    public static class RepositorioDispositivoControlando
    {
        public static Task<Result<DispositivoControlando<TParametros>, AvisosDispositivoControlando>> ObterApenas<TParametros>(Bus bus, IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivoControlando identidade, CancellationToken cancellationToken)
            where TParametros : class
            => Repositorio.Obter<DispositivoControlando<TParametros>, AvisosDispositivoControlando>(bus, identidadeDispositivo, identidade, null, AvisosDispositivoControlando.ItemNaoEncontrado);
    }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosControlando
{
    public static class RepositorioDispositivoControlandoPulverizacao
    {
        public static Task<Result<DispositivoControlando<ParametroTipoAplicacaoPulverizacao>, AvisosDispositivoControlando>> ObterOuInicializar(Bus bus, IdentidadeDispositivo identidadeDispositivo, IdentidadeDispositivo dispositivo, IdentidadeTipoControladorPulverizacao tipoControlador, Metre[] larguras)
        {
            var identidade = new IdentidadeDispositivoControlando(dispositivo, new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)tipoControlador));
            var inicial = new DispositivoControlando<ParametroTipoAplicacaoPulverizacao>(identidade, new ParametroTipoAplicacaoPulverizacao(),
                larguras.Select(l => new SecaoDispositivo(l, new DeslocamentoSecao(new Metre(0), new Metre(0)))));
            return Repositorio.Obter(bus, identidadeDispositivo, identidade, inicial, AvisosDispositivoControlando.ItemNaoEncontrado);
        }

        public static Task<AvisosDispositivoControlando> Alterar(Bus bus, IdentidadeDispositivo identidadeDispositivo, DispositivoControlando<ParametroTipoAplicacaoPulverizacao> dispositivo)
            => Repositorio.Alterar(bus, identidadeDispositivo, dispositivo.Identidade, dispositivo, new DispositivoControlandoAlterado(dispositivo), AvisosDispositivoControlando.Nenhum, AvisosDispositivoControlando.FalhaAoAlterar);
    }
}

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo.Eventos
{
    using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo;

    public sealed class DispositivoAplicativoAlterado
    {
        public DispositivoAplicativoAlterado(IDispositivoAplicativo dispositivoAplicativo) => DispositivoAplicativo = dispositivoAplicativo;

        public IDispositivoAplicativo DispositivoAplicativo { get; }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Eventos
{
    using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando;

    public sealed class DispositivoAplicandoAlterado
    {
        public DispositivoAplicandoAlterado(IDispositivoAplicando dispositivoAplicando) => DispositivoAplicando = dispositivoAplicando;

        public IDispositivoAplicando DispositivoAplicando { get; }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Eventos
{
    using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;

    public sealed class DispositivoControlandoAlterado
    {
        public DispositivoControlandoAlterado(IDispositivoControlando dispositivoControlando) => DispositivoControlando = dispositivoControlando;

        public IDispositivoControlando DispositivoControlando { get; }
    }
}
