// Stand-in for the host framework's threading helpers (Solribex.Threading): switching to a
// synchronization context, disposable containers, and the host's main-thread context.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Solribex.Threading
{
    public static class ContextSwitcher
    {
        public static ContextoAwaiter SwitchTo(this SynchronizationContext context) => new ContextoAwaiter(context);
    }

    public readonly struct ContextoAwaiter : INotifyCompletion
    {
        private readonly SynchronizationContext contexto;

        public ContextoAwaiter(SynchronizationContext contexto) => this.contexto = contexto;

        public ContextoAwaiter GetAwaiter() => this;

        public bool IsCompleted => contexto == null || SynchronizationContext.Current == contexto;

        public void OnCompleted(Action continuation) => contexto.Post(_ => continuation(), null);

        public void GetResult()
        {
        }
    }

    public sealed class ImmutableDisposableContainer : IDisposable
    {
        private readonly List<IDisposable> itens = new List<IDisposable>();

        public void Add(IDisposable item) => itens.Add(item);

        public void Dispose()
        {
            foreach (var item in itens) item?.Dispose();
            itens.Clear();
        }
    }

    /// <summary>
    /// The host's main (UI) thread: one thread that runs every posted callback in order. The host
    /// runs its screens on it.
    /// </summary>
    public sealed class ContextoPrincipal : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback, object)> fila = new BlockingCollection<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state) => fila.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Current == this) d(state);
            else
            {
                using var feito = new ManualResetEventSlim();
                Post(s => { try { d(s); } finally { feito.Set(); } }, state);
                feito.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs the work on this context on the calling thread until it completes.</summary>
        public T Executar<T>(Func<Task<T>> trabalho)
        {
            var anterior = Current;
            SetSynchronizationContext(this);
            try
            {
                var tarefa = trabalho();
                tarefa.ContinueWith(_ => fila.Add((_ => { }, null)), TaskScheduler.Default);
                while (!tarefa.IsCompleted)
                {
                    if (fila.TryTake(out var item, Timeout.Infinite)) item.Item1(item.Item2);
                }
                return tarefa.GetAwaiter().GetResult();
            }
            finally
            {
                SetSynchronizationContext(anterior);
            }
        }

        public void Executar(Func<Task> trabalho) => Executar(async () => { await trabalho(); return true; });
    }
}

namespace Solribex.Presentation.View
{
    public sealed class DisposableContainer : IDisposable
    {
        private readonly IDisposable[] itens;

        public DisposableContainer(params IDisposable[] itens) => this.itens = itens;

        public void Dispose()
        {
            foreach (var item in itens) item?.Dispose();
        }
    }
}
