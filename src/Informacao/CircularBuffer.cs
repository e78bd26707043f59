using System.Collections;
using System.Collections.Generic;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao
{
    /// <summary>
    /// Keeps the last <c>capacidade</c> items added; adding to a full buffer drops the oldest.
    /// Enumerates from the oldest to the newest.
    /// </summary>
    public class CircularBuffer<T> : IEnumerable<T>
    {
        private readonly T[] itens;
        private int inicio;
        private int quantidade;

        public CircularBuffer(int capacidade)
        {
            itens = new T[capacidade];
        }

        public void Add(T item)
        {
            itens[(inicio + quantidade) % itens.Length] = item;
            if (quantidade < itens.Length)
                quantidade++;
            else
                inicio = (inicio + 1) % itens.Length;
        }

        public void Clear()
        {
            inicio = 0;
            quantidade = 0;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < quantidade; i++)
                yield return itens[(inicio + i) % itens.Length];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
