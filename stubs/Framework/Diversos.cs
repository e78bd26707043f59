// Stand-ins for small host framework types: results, member names, query pages, preferences
// storage, the serial port list and the marker types of the presentation components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Solribex.Framework.Aplicacao
{
    public static class AppTypeExtensions
    {
        public static string GetMemberName<T>(Expression<Func<T>> expressao)
            => expressao.Body is MemberExpression membro ? membro.Member.Name : throw new ArgumentException("Expressao sem membro", nameof(expressao));
    }
}

namespace Solribex.Framework.Aplicacao.Messaging
{
    /// <summary>Either a value or a warning.</summary>
    public readonly struct Result<TValor, TAviso>
    {
        private readonly TValor valor;
        private readonly TAviso aviso;

        private Result(TValor valor, TAviso aviso, bool isError)
        {
            this.valor = valor;
            this.aviso = aviso;
            IsError = isError;
        }

        public bool IsError { get; }

        public static Result<TValor, TAviso> Sucesso(TValor valor) => new Result<TValor, TAviso>(valor, default, false);

        public static Result<TValor, TAviso> Erro(TAviso aviso) => new Result<TValor, TAviso>(default, aviso, true);

        public bool TryGetValue(out TValor valor, out TAviso aviso)
        {
            valor = this.valor;
            aviso = this.aviso;
            return !IsError;
        }

        public static implicit operator Result<TValor, TAviso>(TValor valor) => Sucesso(valor);

        public static implicit operator Result<TValor, TAviso>(TAviso aviso) => Erro(aviso);
    }
}

namespace Solribex.Framework.Modelo.Consulta
{
    public sealed class PaginaResultado<T>
    {
        public PaginaResultado(T[] itens) => Itens = new ItensPagina<T>(itens);

        public ItensPagina<T> Itens { get; }
    }

    /// <summary>The items of one page.</summary>
    public readonly struct ItensPagina<T>
    {
        private readonly T[] itens;

        public ItensPagina(T[] itens) => this.itens = itens ?? Array.Empty<T>();

        public ReadOnlySpan<T> Span => itens;

        public bool Any() => itens.Length > 0;

        public T[] ToArray() => (T[])itens.Clone();

        public IEnumerable<T> ToEnumerable() => itens;
    }
}

namespace Solribex.Presentation.View.IO
{
    /// <summary>Keeps one settings object as a JSON file in a folder that the host sets.</summary>
    public class PreferencesStorage<T>
    {
        private readonly string arquivo;

        public PreferencesStorage(string pasta)
        {
            arquivo = Path.Combine(pasta, typeof(T).Name + ".json");
        }

        public bool FileExists() => File.Exists(arquivo);

        public async Task WriteFileAsync(T valor, CancellationToken cancellationToken)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(arquivo));
            await File.WriteAllTextAsync(arquivo, JsonSerializer.Serialize(valor), cancellationToken).ConfigureAwait(false);
        }
    }
}

namespace Solribex.Framework.Infraestrutura.Native
{
    /// <summary>Lists the serial ports that this machine has.</summary>
    public class SerialPortFactory
    {
        public virtual string[] GetPortNames() => System.IO.Ports.SerialPort.GetPortNames();
    }
}

namespace Solribex.Presentation.View.Components.Seletor
{
    /// <summary>A panel that a selector shows in its central area.</summary>
    public interface IModeloApresentacaoConteudoPrincipal
    {
    }
}

namespace Solribex.Presentation.View.Components.Application
{
    /// <summary>An operation index shown on a panel: its value against its goal.</summary>
    public class ModeloApresentacaoIndiceMetaOperacao
    {
    }
}
