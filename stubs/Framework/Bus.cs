// Stand-in for the host framework's in-process message bus. A command or query goes to the one
// handler registered for its type, and Send returns that handler's answer; an event goes to
// every subscriber. Registrations are disposable. The older family of screens names the same
// bus as Solribex.Domain.Application.Messaging.Bus.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Solribex.Framework.Aplicacao.Messaging
{
    /// <summary>A command or query whose handler answers with TResposta.</summary>
    public interface IMensagem<TResposta>
    {
    }

    /// <summary>An event handler given as an object rather than a method.</summary>
    public sealed class TransientEventMessageHandler<T>
    {
        public TransientEventMessageHandler(Func<T, CancellationToken, Task> handler) => Handler = handler;

        public Func<T, CancellationToken, Task> Handler { get; }
    }

    public class Bus : Solribex.Domain.Application.Messaging.Bus
    {
    }
}

namespace Solribex.Domain.Application.Messaging
{
    using Solribex.Framework.Aplicacao.Messaging;

    public class Bus
    {
        private readonly Dictionary<Type, Func<object, CancellationToken, Task<object>>> tratadores = new Dictionary<Type, Func<object, CancellationToken, Task<object>>>();
        private readonly Dictionary<Type, List<Func<object, CancellationToken, Task>>> assinantes = new Dictionary<Type, List<Func<object, CancellationToken, Task>>>();
        private readonly object trava = new object();

        /// <summary>Registers the one handler for a message type.</summary>
        public IDisposable RegisterHandler<TMensagem, TResposta>(Func<TMensagem, CancellationToken, Task<TResposta>> handler)
            where TMensagem : IMensagem<TResposta>
        {
            Func<object, CancellationToken, Task<object>> tratador = async (m, c) => await handler((TMensagem)m, c).ConfigureAwait(true);
            lock (trava)
            {
                if (tratadores.ContainsKey(typeof(TMensagem)))
                    throw new InvalidOperationException($"Ja existe um tratador para {typeof(TMensagem).Name}");
                tratadores[typeof(TMensagem)] = tratador;
            }
            return new Registro(() => { lock (trava) tratadores.Remove(typeof(TMensagem)); });
        }

        public async Task<TResposta> Send<TResposta>(IMensagem<TResposta> mensagem, CancellationToken cancellationToken = default)
        {
            if (mensagem == null) throw new ArgumentNullException(nameof(mensagem));
            Func<object, CancellationToken, Task<object>> tratador;
            lock (trava)
            {
                if (!tratadores.TryGetValue(mensagem.GetType(), out tratador))
                    throw new InvalidOperationException($"Nenhum tratador para {mensagem.GetType().Name}");
            }
            return (TResposta)await tratador(mensagem, cancellationToken).ConfigureAwait(true);
        }

        public IDisposable RegisterEventHandler<T>(Func<T, CancellationToken, Task> handler)
        {
            Func<object, CancellationToken, Task> assinante = (e, c) => handler((T)e, c);
            lock (trava)
            {
                if (!assinantes.TryGetValue(typeof(T), out var lista))
                    assinantes[typeof(T)] = lista = new List<Func<object, CancellationToken, Task>>();
                lista.Add(assinante);
            }
            return new Registro(() => { lock (trava) assinantes[typeof(T)].Remove(assinante); });
        }

        public IDisposable RegisterEventHandler<T>(TransientEventMessageHandler<T> handler) => RegisterEventHandler(handler.Handler);

        /// <summary>Hands the event to every subscriber of its type; the task ends when all have.</summary>
        public Task Publish<T>(T evento, CancellationToken cancellationToken = default)
        {
            List<Func<object, CancellationToken, Task>> lista;
            lock (trava)
            {
                lista = assinantes.TryGetValue(evento.GetType(), out var l) ? l.ToList() : new List<Func<object, CancellationToken, Task>>();
            }
            return Task.WhenAll(lista.Select(a => a(evento, cancellationToken)));
        }

        private sealed class Registro : IDisposable
        {
            private Action acao;

            public Registro(Action acao) => this.acao = acao;

            public void Dispose()
            {
                acao?.Invoke();
                acao = null;
            }
        }
    }
}
