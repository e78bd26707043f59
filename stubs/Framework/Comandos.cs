// Stand-in for the host framework's commands (Solribex.Presentation.View): an ICommand over a
// handler. Behaviours that skip while busy drop a press made while the last one still runs; the
// others wait for it. The main-thread behaviours run the handler on the captured UI context.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Solribex.Presentation.View
{
    public enum SynchronizationBehavior
    {
        Mainthread,
        Skip,
        Ignore,
        IgnoreWhileRunning,
        QueueNewest,
        DiscardParallelExecution,
        WaitCompletion,
        WaitPrevious,
        Sync,
        Synchronized,
        SynchronizeWithMainCellLoop,
        InterlockSkipOnBusy
    }

    public sealed class SynchronizedCommand : ICommand, IDisposable
    {
        private readonly Func<object, Task> handler;
        private readonly SynchronizationBehavior synchronizationBehavior;
        private readonly bool isConcurrent;
        private readonly SynchronizationContext contexto = SynchronizationContext.Current;
        private Task ultima = Task.CompletedTask;
        private bool descartado;

        public SynchronizedCommand(Func<Task> handler)
            : this(_ => handler(), SynchronizationBehavior.WaitPrevious, false)
        {
        }

        public SynchronizedCommand(Action handler)
            : this(_ => { handler(); return Task.CompletedTask; }, SynchronizationBehavior.WaitPrevious, false)
        {
        }

        public SynchronizedCommand(Func<object, Task> handler)
            : this(handler, SynchronizationBehavior.WaitPrevious, false)
        {
        }

        public SynchronizedCommand(Action<object> handler)
            : this(p => { handler(p); return Task.CompletedTask; }, SynchronizationBehavior.WaitPrevious, false)
        {
        }

        public SynchronizedCommand(Func<Task> handler, SynchronizationBehavior synchronizationBehavior, bool isConcurrent = false)
            : this(_ => handler(), synchronizationBehavior, isConcurrent)
        {
        }

        public SynchronizedCommand(Action handler, SynchronizationBehavior synchronizationBehavior, bool isConcurrent = false)
            : this(_ => { handler(); return Task.CompletedTask; }, synchronizationBehavior, isConcurrent)
        {
        }

        public SynchronizedCommand(Action<object> handler, SynchronizationBehavior synchronizationBehavior, bool isConcurrent = false)
            : this(p => { handler(p); return Task.CompletedTask; }, synchronizationBehavior, isConcurrent)
        {
        }

        public SynchronizedCommand(Func<object, Task> handler, SynchronizationBehavior synchronizationBehavior, bool isConcurrent = false)
        {
            this.handler = handler ?? throw new ArgumentNullException(nameof(handler));
            this.synchronizationBehavior = synchronizationBehavior;
            this.isConcurrent = isConcurrent;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => !descartado;

        public void Execute(object parameter) => _ = ExecuteAsync(parameter);

        /// <summary>Runs the handler as Execute does and returns the run, so the caller can wait for it.</summary>
        public Task ExecuteAsync(object parameter)
        {
            if (descartado) return Task.CompletedTask;
            if (!ultima.IsCompleted && PulaSeOcupado) return ultima;
            var anterior = ultima;
            ultima = Executar(anterior, parameter);
            return ultima;
        }

        private bool PulaSeOcupado => synchronizationBehavior switch
        {
            SynchronizationBehavior.Skip => true,
            SynchronizationBehavior.Ignore => true,
            SynchronizationBehavior.IgnoreWhileRunning => true,
            SynchronizationBehavior.DiscardParallelExecution => true,
            SynchronizationBehavior.InterlockSkipOnBusy => true,
            _ => false
        };

        private async Task Executar(Task anterior, object parameter)
        {
            if (!isConcurrent)
            {
                try { await anterior.ConfigureAwait(true); } catch { }
            }
            if (contexto != null && SynchronizationContext.Current != contexto && NaThreadPrincipal)
                await Threading.ContextSwitcher.SwitchTo(contexto);
            await handler(parameter).ConfigureAwait(true);
        }

        private bool NaThreadPrincipal => synchronizationBehavior is SynchronizationBehavior.Mainthread
            or SynchronizationBehavior.SynchronizeWithMainCellLoop or SynchronizationBehavior.Sync
            or SynchronizationBehavior.Synchronized;

        public void Dispose() => descartado = true;
    }
}
