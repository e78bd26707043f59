/*
 * Runs the sprayer module once for the controller and vehicle named on the command line, with
 * preferences kept in a temporary folder. It builds the host, starts it inside the host's
 * Executar, then prints the navigation stack, the open screen and, for a selector, its central
 * panel.
 */
using System;
using System.IO;
using System.Linq;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Exemplo
{
    /// <summary>
    /// Starts the sprayer module as the platform would for one device session:
    /// <c>dotnet run --project example -- PonteH|IsoBus|Transistor|Simulado Nenhum|Guia</c>.
    /// Prints what is on screen, and every dialog as it is shown, then ends.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Enum.TryParse without ignoreCase is case-sensitive, so "isobus" is rejected while
            // "IsoBus" parses.
            if (args.Length != 2 || !Enum.TryParse(args[0], out TipoControladorSessao tipo) || !Enum.TryParse(args[1], out TipoVeiculoSessao veiculo))
            {
                Console.Error.WriteLine("uso: Sprayer.Exemplo <PonteH|IsoBus|Transistor|Simulado> <Nenhum|Guia>");
                // Exit code 2 marks a usage error, and 0 is returned after a run.
                return 2;
            }
            // The folder name is fixed, so every run reuses the same preferences files.
            var pasta = Path.Combine(Path.GetTempPath(), "sprayer-exemplo-preferencias");
            using var hospedeiro = Hospedeiro.Construir(tipo, veiculo, pasta);
            Console.WriteLine($"Sessao: dispositivo {hospedeiro.Sessao.Identidade.IdentidadeDispositivo.Valor}, controlador {tipo}, veiculo {veiculo}");
            hospedeiro.Executar(async () =>
            {
                await hospedeiro.Iniciar();
                // Example output: "Pilha de navegacao: A > B", from the oldest to the newest
                // entry.
                Console.WriteLine("Pilha de navegacao: " + string.Join(" > ", hospedeiro.Navegacao.Modelos.Select(m => m.GetType().Name)));
                var tela = hospedeiro.Principal.ModeloAberto;
                Console.WriteLine("Tela aberta: " + tela.GetType().Name);
                // When ConteudoAtual is null, the type name prints as empty, but the panel count
                // still prints.
                if (tela is ISeletorModeloApresentacaoSprayer seletor)
                    Console.WriteLine($"Painel central: {seletor.ConteudoAtual?.GetType().Name} ({seletor.ConteudosPrincipais.Count} paineis)");
            });
            return 0;
        }
    }
}
