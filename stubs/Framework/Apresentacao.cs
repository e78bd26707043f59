// Stand-in for the host framework's presentation layer (Solribex.Presentation.View.UseCase):
// presentation models that are run with an input and finish with a result, and the presenters
// that the navigation stack holds. There is no view: a model's state is read directly.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Solribex.Presentation.View.UseCase
{
    /// <summary>What the navigation stack needs of any presentation model, whatever its types.</summary>
    public interface IModeloEmExecucao
    {
        Task Iniciado { get; }

        Task<object> Concluido { get; }

        void Concluir(object resultado);
    }

    public abstract class PresentationModelBase<TInput, TResult> : INotifyPropertyChanged, IDisposable, IModeloEmExecucao
    {
        private TaskCompletionSource<object> conclusao = NovaConclusao();
        private TaskCompletionSource<object> inicio = NovaConclusao();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Completes once OnRunStarting has run for the current run.</summary>
        public Task Iniciado => inicio.Task;

        /// <summary>Completes with the result when the current run finishes.</summary>
        public Task<object> Concluido => conclusao.Task;

        /// <summary>Starts a run: OnRunStarting with the input, then waits for Finish or a pop.</summary>
        public async Task<TResult> RunAsync(TInput input)
        {
            if (conclusao.Task.IsCompleted)
            {
                conclusao = NovaConclusao();
                inicio = NovaConclusao();
            }
            var esperado = conclusao.Task;
            try
            {
                await OnRunStarting(input).ConfigureAwait(true);
                inicio.TrySetResult(null);
            }
            catch (Exception erro)
            {
                inicio.TrySetException(erro);
                conclusao.TrySetException(erro);
            }
            var resultado = await esperado.ConfigureAwait(true);
            return resultado is TResult tipado ? tipado : default;
        }

        protected virtual Task OnRunStarting(TInput input) => Task.CompletedTask;

        protected virtual Task OnRunFinishing() => Task.CompletedTask;

        /// <summary>Ends the current run with the given result.</summary>
        protected Task Finish(TResult result) => Concluir(result);

        void IModeloEmExecucao.Concluir(object resultado) => _ = Concluir(resultado);

        private async Task Concluir(object resultado)
        {
            if (conclusao.Task.IsCompleted) return;
            await OnRunFinishing().ConfigureAwait(true);
            conclusao.TrySetResult(resultado);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        private static TaskCompletionSource<object> NovaConclusao() =>
            new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
    }

    /// <summary>A presenter: one screen of a model on the navigation stack.</summary>
    public class PresenterBase<TModel, TInput, TResult> : IDisposable
        where TModel : PresentationModelBase<TInput, TResult>
    {
        private readonly NavigationController navigationController;

        public PresenterBase(TModel model, NavigationController navigationController)
        {
            Model = model;
            this.navigationController = navigationController;
        }

        public TModel Model { get; }

        /// <summary>Disposing a presenter takes its screen off the stack, if it is there.</summary>
        public void Dispose()
        {
            navigationController.Remover(Model, default(TResult));
        }
    }

    public enum NavigationAction
    {
        Push,
        PushModal,
        Forward
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InjectableAttribute : Attribute
    {
    }
}
