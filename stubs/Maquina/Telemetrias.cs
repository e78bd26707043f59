// Stand-in for the machine platform's telemetry (Solribex.Maquina.Mensagens.ModuloOperacao.* and
// Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.*): the stored records of a job, the
// queries that page through them, and the collections that map layers and reports show.
using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Framework.Modelo.Consulta;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.TrabalhosPorAplicacao.Dados;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias
{
    /// <summary>A stored telemetry record: where and when a value was read.</summary>
    public abstract class Telemetria
    {
        protected Telemetria(Position2D posicao, double valor, DateTime momento)
        {
            Posicao = posicao;
            Valor = valor;
            Momento = momento;
        }

        public Position2D Posicao { get; }
        public double Valor { get; }
        public DateTime Momento { get; }
    }

    public enum AvisosTelemetria
    {
        DispositivoNaoEncontrado
    }

    /// <summary>Asks for a page of the records of one kind stored for a job and application.</summary>
    public abstract class ObterTodasTelemetriasPorTrabalhoPorAplicacao<T> : IMensagem<Result<PaginaResultado<T>, AvisosTelemetria>>
        where T : Telemetria
    {
        protected ObterTodasTelemetriasPorTrabalhoPorAplicacao(IdentidadeDispositivo identidadeDispositivo, IdentidadeTrabalhoPorAplicacao identidadeTrabalhoPorAplicacao, int inicio, int quantidade, bool buscarSessao)
        {
            IdentidadeDispositivo = identidadeDispositivo;
            IdentidadeTrabalhoPorAplicacao = identidadeTrabalhoPorAplicacao;
            Inicio = inicio;
            Quantidade = quantidade;
            BuscarSessao = buscarSessao;
        }

        public IdentidadeDispositivo IdentidadeDispositivo { get; }
        public IdentidadeTrabalhoPorAplicacao IdentidadeTrabalhoPorAplicacao { get; }
        public int Inicio { get; }
        public int Quantidade { get; }
        public bool BuscarSessao { get; }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;

    public sealed class TelemetriaContinua : Telemetria
    {
        public TelemetriaContinua(Position2D posicao, double valor, DateTime momento) : base(posicao, valor, momento)
        {
        }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;

    /// <summary>A stretch of continuous application, from Posicao to Fim.</summary>
    public sealed class TelemetriaContinuaResumida : Telemetria
    {
        public TelemetriaContinuaResumida(Position2D posicao, Position2D fim, double valor, DateTime momento) : base(posicao, valor, momento) => Fim = fim;

        public Position2D Fim { get; }
    }

    /// <summary>A summarised stretch drawn as the strip that the boom covered.</summary>
    public sealed class TelemetriaContinuaResumidaGeometria
    {
        public TelemetriaContinuaResumidaGeometria(TelemetriaContinuaResumida telemetria, GeoPolygon2D faixa)
        {
            Telemetria = telemetria;
            Faixa = faixa;
        }

        public TelemetriaContinuaResumida Telemetria { get; }
        public GeoPolygon2D Faixa { get; }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;
    using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;

    public sealed class ObterTodasTelemetriasContinuaResumidaPorTrabalhoPorAplicacao : ObterTodasTelemetriasPorTrabalhoPorAplicacao<TelemetriaContinuaResumida>
    {
        public ObterTodasTelemetriasContinuaResumidaPorTrabalhoPorAplicacao(IdentidadeDispositivo identidadeDispositivo, IdentidadeTrabalhoPorAplicacao identidadeTrabalhoPorAplicacao, int inicio, int quantidade, bool buscarSessao)
            : base(identidadeDispositivo, identidadeTrabalhoPorAplicacao, inicio, quantidade, buscarSessao)
        {
        }
    }

    public static class FabricaTelemetriaContinuaResumidaGeometrica
    {
        private const double MetrosPorGrau = 111_320;

        /// <summary>The strip of the given width centred on the stretch's line.</summary>
        public static TelemetriaContinuaResumidaGeometria CriarTelemetriaContinuaResumidaGeometria(TelemetriaContinuaResumida telemetria, Metre largura)
        {
            var inicio = telemetria.Posicao;
            var fim = telemetria.Fim;
            var dLat = fim.Latitude - inicio.Latitude;
            var dLon = fim.Longitude - inicio.Longitude;
            var comprimento = Math.Sqrt(dLat * dLat + dLon * dLon);
            var meia = largura.Value / 2 / MetrosPorGrau;
            var (nLat, nLon) = comprimento == 0 ? (0d, 0d) : (-dLon / comprimento * meia, dLat / comprimento * meia);
            return new TelemetriaContinuaResumidaGeometria(telemetria, new GeoPolygon2D(new[]
            {
                new Position2D(inicio.Latitude + nLat, inicio.Longitude + nLon),
                new Position2D(fim.Latitude + nLat, fim.Longitude + nLon),
                new Position2D(fim.Latitude - nLat, fim.Longitude - nLon),
                new Position2D(inicio.Latitude - nLat, inicio.Longitude - nLon)
            }));
        }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;

    public sealed class TelemetriaIntermitente : Telemetria
    {
        public TelemetriaIntermitente(Position2D posicao, double valor, DateTime momento) : base(posicao, valor, momento)
        {
        }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;
    using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;

    public sealed class ObterTodasTelemetriasIntermitentePorTrabalhoPorAplicacao : ObterTodasTelemetriasPorTrabalhoPorAplicacao<TelemetriaIntermitente>
    {
        public ObterTodasTelemetriasIntermitentePorTrabalhoPorAplicacao(IdentidadeDispositivo identidadeDispositivo, IdentidadeTrabalhoPorAplicacao identidadeTrabalhoPorAplicacao, int inicio, int quantidade, bool buscarSessao)
            : base(identidadeDispositivo, identidadeTrabalhoPorAplicacao, inicio, quantidade, buscarSessao)
        {
        }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;

    public sealed class TelemetriaIntermitenteResumida : Telemetria
    {
        public TelemetriaIntermitenteResumida(Position2D posicao, double valor, DateTime momento) : base(posicao, valor, momento)
        {
        }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;
    using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;

    public sealed class ObterTodasTelemetriasIntermitenteResumidaPorTrabalhoPorAplicacao : ObterTodasTelemetriasPorTrabalhoPorAplicacao<TelemetriaIntermitenteResumida>
    {
        public ObterTodasTelemetriasIntermitenteResumidaPorTrabalhoPorAplicacao(IdentidadeDispositivo identidadeDispositivo, IdentidadeTrabalhoPorAplicacao identidadeTrabalhoPorAplicacao, int inicio, int quantidade, bool buscarSessao)
            : base(identidadeDispositivo, identidadeTrabalhoPorAplicacao, inicio, quantidade, buscarSessao)
        {
        }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;

    public sealed class TelemetriaPontual : Telemetria
    {
        public TelemetriaPontual(Position2D posicao, double valor, DateTime momento) : base(posicao, valor, momento)
        {
        }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;
    using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;

    public sealed class ObterTodasTelemetriasPontualPorTrabalhoPorAplicacao : ObterTodasTelemetriasPorTrabalhoPorAplicacao<TelemetriaPontual>
    {
        public ObterTodasTelemetriasPontualPorTrabalhoPorAplicacao(IdentidadeDispositivo identidadeDispositivo, IdentidadeTrabalhoPorAplicacao identidadeTrabalhoPorAplicacao, int inicio, int quantidade, bool buscarSessao)
            : base(identidadeDispositivo, identidadeTrabalhoPorAplicacao, inicio, quantidade, buscarSessao)
        {
        }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;

    public sealed class TelemetriaPontualResumida : Telemetria
    {
        public TelemetriaPontualResumida(Position2D posicao, double valor, DateTime momento) : base(posicao, valor, momento)
        {
        }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;
    using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;

    public sealed class ObterTodasTelemetriasPontualResumidaPorTrabalhoPorAplicacao : ObterTodasTelemetriasPorTrabalhoPorAplicacao<TelemetriaPontualResumida>
    {
        public ObterTodasTelemetriasPontualResumidaPorTrabalhoPorAplicacao(IdentidadeDispositivo identidadeDispositivo, IdentidadeTrabalhoPorAplicacao identidadeTrabalhoPorAplicacao, int inicio, int quantidade, bool buscarSessao)
            : base(identidadeDispositivo, identidadeTrabalhoPorAplicacao, inicio, quantidade, buscarSessao)
        {
        }
    }
}

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens
{
    /// <summary>A layer of records shown together on the map or in a report.</summary>
    public abstract class ColecaoCamada<T>
    {
        protected ColecaoCamada(IEnumerable<T> itens) => Itens = itens.ToList();

        public IReadOnlyList<T> Itens { get; }

        /// <summary>How the layer is painted; the map's default when null.</summary>
        public LegendWithPaint Legenda { get; set; }
    }
}

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme
{
    /// <summary>An alarm that the controller raised at a place.</summary>
    public sealed class ApontamentoAlarme
    {
    }

    public sealed class ColecaoApontamentoAlarme : ColecaoCamada<ApontamentoAlarme>
    {
        public ColecaoApontamentoAlarme(IEnumerable<ApontamentoAlarme> itens) : base(itens)
        {
        }
    }
}

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarmeResumido
{
    using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.ApontamentosAlarme;

    public sealed class ColecaoApontamentoAlarmeResumido : ColecaoCamada<ApontamentoAlarme>
    {
        public ColecaoApontamentoAlarmeResumido(IEnumerable<ApontamentoAlarme> itens) : base(itens)
        {
        }
    }
}

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;

    public sealed class ColecaoTelemetriaContinua : ColecaoCamada<TelemetriaContinua>
    {
        public ColecaoTelemetriaContinua(IEnumerable<TelemetriaContinua> itens) : base(itens)
        {
        }
    }
}

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;

    public sealed class ColecaoTelemetriaContinuaResumida : ColecaoCamada<TelemetriaContinuaResumidaGeometria>
    {
        public ColecaoTelemetriaContinuaResumida(IEnumerable<TelemetriaContinuaResumidaGeometria> itens) : base(itens)
        {
        }
    }
}

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitente
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;

    public sealed class ColecaoTelemetriaIntermitente : ColecaoCamada<TelemetriaIntermitente>
    {
        public ColecaoTelemetriaIntermitente(IEnumerable<TelemetriaIntermitente> itens) : base(itens)
        {
        }
    }
}

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasIntermitenteResumida
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;

    public sealed class ColecaoTelemetriaIntermitenteResumida : ColecaoCamada<TelemetriaIntermitenteResumida>
    {
        public ColecaoTelemetriaIntermitenteResumida(IEnumerable<TelemetriaIntermitenteResumida> itens) : base(itens)
        {
        }
    }
}

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;

    public sealed class ColecaoTelemetriaPontual : ColecaoCamada<TelemetriaPontual>
    {
        public ColecaoTelemetriaPontual(IEnumerable<TelemetriaPontual> itens) : base(itens)
        {
        }
    }
}

namespace Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontualResumida
{
    using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;

    public sealed class ColecaoTelemetriaPontualResumida : ColecaoCamada<TelemetriaPontualResumida>
    {
        public ColecaoTelemetriaPontualResumida(IEnumerable<TelemetriaPontualResumida> itens) : base(itens)
        {
        }
    }
}
