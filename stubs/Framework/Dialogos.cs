// Stand-in for the host framework's message dialogs (Solribex.Presentation.View). There is no
// UI: each dialog's title and text are written to the console and kept, and it is answered with
// the next answer queued on it, else the affirmative answer.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    public enum MessageDialogResult
    {
        Affirmative = 0,
        Yes = Affirmative,
        Negative = 1,
        No = Negative
    }

    public enum EventLevel
    {
        Information,
        Warning,
        Error
    }

    public sealed class DialogoExibido
    {
        public DialogoExibido(string titulo, string texto, EventLevel nivel, bool pergunta)
        {
            Titulo = titulo;
            Texto = texto;
            Nivel = nivel;
            Pergunta = pergunta;
        }

        public string Titulo { get; }
        public string Texto { get; }
        public EventLevel Nivel { get; }
        public bool Pergunta { get; }

        public override string ToString() => $"[{Nivel}{(Pergunta ? ", pergunta" : "")}] {Titulo}{(string.IsNullOrEmpty(Texto) ? "" : " - " + Texto)}";
    }

    public class MessageDialog
    {
        private readonly Queue<MessageDialogResult> respostas = new Queue<MessageDialogResult>();
        private readonly List<DialogoExibido> exibidos = new List<DialogoExibido>();

        public IReadOnlyList<DialogoExibido> Exibidos => exibidos;

        /// <summary>Queues the answer that the next dialog gets.</summary>
        public void Responder(MessageDialogResult resposta) => respostas.Enqueue(resposta);

        public Task<MessageDialogResult> ShowAsync(string titulo, string texto)
            => Exibir(titulo, texto, EventLevel.Information, false);

        public Task<MessageDialogResult> ShowAsync(string titulo, string texto, EventLevel nivel)
            => Exibir(titulo, texto, nivel, false);

        public Task<MessageDialogResult> ShowAsync(string titulo, string texto, EventLevel nivel, MessageDialogResult botoes)
            => Exibir(titulo, texto, nivel, false);

        public Task<MessageDialogResult> ShowQuestionAsync(string pergunta)
            => Exibir(pergunta, null, EventLevel.Information, true);

        private Task<MessageDialogResult> Exibir(string titulo, string texto, EventLevel nivel, bool pergunta)
        {
            var dialogo = new DialogoExibido(titulo, texto, nivel, pergunta);
            exibidos.Add(dialogo);
            Console.WriteLine("Dialogo: " + dialogo);
            return Task.FromResult(respostas.Count > 0 ? respostas.Dequeue() : MessageDialogResult.Affirmative);
        }
    }
}
