using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Exemplo;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Presentation.View;
using Xunit;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Testes
{
    /// <summary>
    /// Runs a test the way the example runs the module: one container from the platform's and the
    /// module's registrations, the machine seeded with one sprayer session, the work on the main
    /// thread.
    /// </summary>
    public static class Cenario
    {
        /// <param name="iniciar">Opens the main app model with the session before the test.</param>
        /// <param name="ajustar">Changes to the platform's registrations.</param>
        public static void Executar(TipoControladorSessao tipo, TipoVeiculoSessao veiculo, Func<Hospedeiro, Task> teste, bool iniciar = true, Action<IServiceCollection> ajustar = null)
        {
            var pasta = Path.Combine(Path.GetTempPath(), "sprayer-testes", Guid.NewGuid().ToString("N"));
            using var hospedeiro = Hospedeiro.Construir(tipo, veiculo, pasta, ajustar);
            hospedeiro.Executar(async () =>
            {
                var prazo = Task.Run(async () => { await Task.Delay(TimeSpan.FromSeconds(30)); throw new TimeoutException("o teste nao terminou em 30 s"); });
                await Task.WhenAny(Rodar(hospedeiro, teste, iniciar), prazo).Unwrap();
            });
        }

        private static async Task Rodar(Hospedeiro hospedeiro, Func<Hospedeiro, Task> teste, bool iniciar)
        {
            if (iniciar) await hospedeiro.Iniciar();
            await teste(hospedeiro);
        }

        /// <summary>Runs a command as the view does and waits for it to end.</summary>
        public static Task Executar(this ICommand comando, object parametro = null) => ((SynchronizedCommand)comando).ExecuteAsync(parametro);

        /// <summary>Waits until the condition holds, as work that a command started goes on.</summary>
        public static async Task AteQue(Func<bool> condicao, string oQue = "a condicao")
        {
            for (var i = 0; i < 500 && !condicao(); i++) await Task.Delay(10);
            Assert.True(condicao(), $"esperou por {oQue} e ela nao veio");
        }

        /// <summary>Runs the command that pushes T and waits for T on top; the run ends when T closes.</summary>
        public static async Task<(T Tela, Task Execucao)> Abrir<T>(Hospedeiro h, ICommand comando) where T : class
        {
            var execucao = comando.Executar();
            await AteQue(() => h.Topo<T>() != null, typeof(T).Name);
            return (h.Topo<T>(), execucao);
        }

        /// <summary>Waits for the system warning screen that a command pushed, for the test to answer it.</summary>
        public static async Task<ModeloApresentacaoAvisoSistema> Aviso(this Hospedeiro hospedeiro)
        {
            await AteQue(() => hospedeiro.Topo<ModeloApresentacaoAvisoSistema>() != null, "o aviso do sistema");
            return hospedeiro.Topo<ModeloApresentacaoAvisoSistema>();
        }

        /// <summary>The model on top of the navigation stack.</summary>
        public static T Topo<T>(this Hospedeiro hospedeiro) where T : class => hospedeiro.Navegacao.ModeloAtual as T;
    }
}
