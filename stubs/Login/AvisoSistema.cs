// Stand-in for the host platform's system warning screen (Solribex.Aplicacao.Login.Apresentacao.AvisoSistema):
// a pushed screen that shows a title and up to four lines and finishes with the option the user
// picks. There is no view: the warning is written to the console, and SelecionarOpcao answers it.
using System;
using System.Linq;
using System.Threading.Tasks;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Login.Apresentacao.AvisoSistema
{
    /// <summary>The kind of warning, which decides the buttons it shows. Several names of the same kind are in use.</summary>
    public enum TipoAvisoSistema
    {
        Sucesso,
        AvisoOperador,
        Warning,
        Pergunta,
        SimNao,
        OpcaoSimNao,
        DoisBotoesBranco,
        Cancelar,
        ConfirmacaoImportanteSuperior,
        PromptLigarFechar
    }

    /// <summary>The option the user picked to close the warning.</summary>
    public enum OpcoesAvisoSistema
    {
        Ok,
        Cancelar,
        Confirmar,
        Nao,
        NaoAceito,
        Ligar
    }

    public sealed class EntradaAvisoSistema
    {
        public EntradaAvisoSistema(TipoAvisoSistema tipo, string titulo, string linha1)
            : this(tipo, titulo, linha1, string.Empty, string.Empty, string.Empty)
        {
        }

        public EntradaAvisoSistema(TipoAvisoSistema tipo, string titulo, string linha1, string linha2, string linha3, string linha4)
        {
            Tipo = tipo;
            Titulo = titulo;
            Linha1 = linha1;
            Linha2 = linha2;
            Linha3 = linha3;
            Linha4 = linha4;
        }

        public TipoAvisoSistema Tipo { get; }

        public string Titulo { get; }

        public string Linha1 { get; }

        public string Linha2 { get; }

        public string Linha3 { get; }

        public string Linha4 { get; }
    }

    public sealed class ResultadoAvisoSistema
    {
        public ResultadoAvisoSistema(OpcoesAvisoSistema opcaoSelecionada) => OpcaoSelecionada = opcaoSelecionada;

        public OpcoesAvisoSistema OpcaoSelecionada { get; }
    }

    public class ModeloApresentacaoAvisoSistema : PresentationModelBase<EntradaAvisoSistema, ResultadoAvisoSistema>
    {
        private EntradaAvisoSistema entrada;

        /// <summary>The warning being shown; null before the first run.</summary>
        public EntradaAvisoSistema Entrada
        {
            get => entrada;
            private set
            {
                entrada = value;
                OnPropertyChanged();
            }
        }

        /// <summary>The user's answer: ends the run with the picked option.</summary>
        public Task SelecionarOpcao(OpcoesAvisoSistema opcao) => Finish(new ResultadoAvisoSistema(opcao));

        protected override Task OnRunStarting(EntradaAvisoSistema input)
        {
            Entrada = input ?? throw new ArgumentNullException(nameof(input));
            Console.WriteLine("Aviso: " + Descrever(input));
            return Task.CompletedTask;
        }

        /// <summary>"[Tipo] Titulo - linha1 | linha2 ...", leaving out the empty lines.</summary>
        private static string Descrever(EntradaAvisoSistema entrada)
        {
            var linhas = new[] { entrada.Linha1, entrada.Linha2, entrada.Linha3, entrada.Linha4 }.Where(l => !string.IsNullOrEmpty(l)).ToArray();
            return $"[{entrada.Tipo}] {entrada.Titulo}{(linhas.Length == 0 ? "" : " - " + string.Join(" | ", linhas))}";
        }
    }

    public class AvisoSistemaPresenter : PresenterBase<ModeloApresentacaoAvisoSistema, EntradaAvisoSistema, ResultadoAvisoSistema>
    {
        public AvisoSistemaPresenter(ModeloApresentacaoAvisoSistema model, NavigationController navigationController)
            : base(model, navigationController)
        {
        }
    }
}
