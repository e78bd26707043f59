// Stand-in for the host framework's navigation (Solribex.Presentation.View): a stack of
// presenters. A push runs the model with its input and completes with its result when the
// screen is finished or popped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Presentation.View
{
    public class NavigationController
    {
        private readonly List<(object Presenter, IModeloEmExecucao Modelo)> pilha = new List<(object, IModeloEmExecucao)>();

        public int NavigationStackCount => pilha.Count;

        public IDisposable CurrentPresenter => pilha.Count == 0 ? null : pilha[^1].Presenter as IDisposable;

        /// <summary>The models on the stack, bottom first.</summary>
        public IReadOnlyList<object> Modelos => pilha.Select(p => (object)p.Modelo).ToList();

        public object ModeloAtual => pilha.Count == 0 ? null : pilha[^1].Modelo;

        public Task PushAsync<TModel>(PresenterBase<TModel, Void, Void> presenter)
            where TModel : PresentationModelBase<Void, Void>
            => Executar(presenter, presenter.Model, Void.Value);

        public Task PushAsync<TModel, TInput>(PresenterBase<TModel, TInput, Void> presenter, TInput input)
            where TModel : PresentationModelBase<TInput, Void>
            => Executar(presenter, presenter.Model, input);

        public Task<TResult> PushAsync<TModel, TInput, TResult>(PresenterBase<TModel, TInput, TResult> presenter, TInput input)
            where TModel : PresentationModelBase<TInput, TResult>
            => Executar(presenter, presenter.Model, input);

        public Task RunAsync<TModel>(PresenterBase<TModel, Void, Void> presenter)
            where TModel : PresentationModelBase<Void, Void>
            => Executar(presenter, presenter.Model, Void.Value);

        public Task RunAsync<TModel>(PresenterBase<TModel, Void, Void> presenter, NavigationAction navigationAction)
            where TModel : PresentationModelBase<Void, Void>
            => Executar(presenter, presenter.Model, Void.Value);

        public Task<TResult> RunAsync<TModel, TInput, TResult>(PresenterBase<TModel, TInput, TResult> presenter, TInput input, NavigationAction navigationAction)
            where TModel : PresentationModelBase<TInput, TResult>
            => Executar(presenter, presenter.Model, input);

        /// <summary>Pops the given model's screen; its run ends with no result.</summary>
        public Task PopAsync(object model)
        {
            Remover(model, null);
            return Task.CompletedTask;
        }

        /// <summary>Pops the given model's screen, handing the result to whoever pushed it.</summary>
        public Task PopAsync(object model, object result)
        {
            Remover(model, result);
            return Task.CompletedTask;
        }

        /// <summary>Pops the given model's screen; the type names the model's input.</summary>
        public Task PopAsync<TInput>(object model) => PopAsync(model);

        /// <summary>Pops the screen on top.</summary>
        public Task PopAsync()
        {
            if (pilha.Count > 0) Remover(pilha[^1].Modelo, null);
            return Task.CompletedTask;
        }

        /// <summary>Pops every screen above the first one.</summary>
        public Task PopToRootAsync()
        {
            while (pilha.Count > 1) Remover(pilha[^1].Modelo, null);
            return Task.CompletedTask;
        }

        private async Task<TResult> Executar<TInput, TResult>(object presenter, PresentationModelBase<TInput, TResult> modelo, TInput input)
        {
            pilha.Add((presenter, modelo));
            try
            {
                return await modelo.RunAsync(input).ConfigureAwait(true);
            }
            finally
            {
                Retirar(modelo);
            }
        }

        internal void Remover(object model, object result)
        {
            if (model is IModeloEmExecucao modelo && Retirar(modelo))
                modelo.Concluir(result);
        }

        private bool Retirar(IModeloEmExecucao modelo)
        {
            var indice = pilha.FindLastIndex(p => ReferenceEquals(p.Modelo, modelo));
            if (indice < 0) return false;
            pilha.RemoveAt(indice);
            return true;
        }
    }
}
