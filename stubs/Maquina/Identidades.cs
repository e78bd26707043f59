// Stand-in for the machine platform's identities and device records (Solribex.Maquina.*): the
// device session, the job, and the three records that describe a sprayer device (its
// application, what it applies and what it controls). Plain data, compared by value.
using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados
{
    public sealed record IdentidadeDispositivo(long Valor);
}

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados
{
    public sealed record IdentidadeTrabalho(long Valor);

    /// <summary>A field contour, its vertices kept in radians.</summary>
    public sealed class Contorno
    {
        public Contorno(IEnumerable<Position2D> verticesEmRadianos) => VerticesEmRadianos = verticesEmRadianos.ToArray();

        public IReadOnlyList<Position2D> VerticesEmRadianos { get; }

        public GeoPolygon2D ToDegreePolygon()
            => new GeoPolygon2D(VerticesEmRadianos.Select(v => new Position2D(v.Latitude * 180 / Math.PI, v.Longitude * 180 / Math.PI)));
    }

    public sealed class Trabalho
    {
        public Trabalho(IdentidadeTrabalho identidade, string nome, Contorno contorno)
        {
            Identidade = identidade;
            Nome = nome;
            Contorno = contorno;
        }

        public IdentidadeTrabalho Identidade { get; }
        public string Nome { get; }
        public Contorno Contorno { get; }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados
{
    /// <summary>The kind of controller that the session's sprayer has.</summary>
    public enum TipoControladorSessao
    {
        PonteH,
        IsoBus,
        Transistor,
        Simulado
    }

    /// <summary>The vehicle that the session's sprayer works with.</summary>
    public enum TipoVeiculoSessao
    {
        Nenhum,
        Guia
    }

    public sealed record IdentidadeSessaoDoDispositivo(IdentidadeDispositivo IdentidadeDispositivo);

    public sealed class SessaoDoDispositivo
    {
        public SessaoDoDispositivo(IdentidadeDispositivo identidadeDispositivo, IdentidadeTrabalho identidadeTrabalho, TipoControladorSessao tipoControlador, TipoVeiculoSessao veiculo)
        {
            Identidade = new IdentidadeSessaoDoDispositivo(identidadeDispositivo);
            IdentidadeTrabalho = identidadeTrabalho;
            TipoControlador = tipoControlador;
            Veiculo = veiculo;
        }

        public IdentidadeSessaoDoDispositivo Identidade { get; }
        public IdentidadeTrabalho IdentidadeTrabalho { get; }
        public TipoControladorSessao TipoControlador { get; }
        public TipoVeiculoSessao Veiculo { get; }
    }
}

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.TrabalhosPorAplicacao.Dados
{
    using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;

    public sealed record IdentidadeTrabalhoPorAplicacao(IdentidadeTrabalho identidadeTrabalho, IdentidadeTipoAplicacao identidadeTipoAplicacao);
}

namespace Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Aplicativos
{
    public sealed record IdentidadeAplicativo(byte Valor);

    public static class FabricaIdentidadeAplicativo
    {
        public static IdentidadeAplicativo Sprayer { get; } = new IdentidadeAplicativo(1);
        public static IdentidadeAplicativo Veiculo { get; } = new IdentidadeAplicativo(2);
        public static IdentidadeAplicativo PlantioMuda { get; } = new IdentidadeAplicativo(3);
    }
}

namespace Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao
{
    public sealed record IdentidadeTipoAplicacao(byte Valor);

    public static class FabricaIdentidadeTipoAplicacao
    {
        public static IdentidadeTipoAplicacao Pulverizacao { get; } = new IdentidadeTipoAplicacao(1);
        public static IdentidadeTipoAplicacao Veiculo { get; } = new IdentidadeTipoAplicacao(2);
    }
}

namespace Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados
{
    using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;

    public sealed record IdentidadeTipoControlador(IdentidadeTipoAplicacao IdentidadeTipoAplicacao, byte Valor);
}

namespace Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo.Dados
{
    using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Aplicativos;

    public sealed record IdentidadeDispositivoAplicativo(IdentidadeDispositivo IdentidadeDispositivo, IdentidadeAplicativo IdentidadeAplicativo);
}

namespace Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados
{
    using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;

    public sealed record IdentidadeDispositivoAplicando(IdentidadeDispositivo IdentidadeDispositivo, IdentidadeTipoAplicacao IdentidadeTipoAplicacao);
}

namespace Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados
{
    using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;

    public sealed record IdentidadeDispositivoControlando(IdentidadeDispositivo IdentidadeDispositivo, IdentidadeTipoControlador IdentidadeTipoControlador);
}
