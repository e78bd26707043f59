/*
 * Tests the guidance selectors of the spraying application, mostly on both the PonteH and the
 * Transistor controller. NosDoisGuias runs one body in a separate scenario for each type and
 * passes the selector and its navigation panel. Ler feeds the machine a position reading with a
 * fixed speed. Responder presses a button that pushes a warning, picks an answer and returns what
 * the warning showed. Assertions check the guidance vehicle model, the machine's controllers and
 * messages, and the navigation stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.EnumTelas;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Exemplo;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View;
using Xunit;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Testes
{
    public class SeletoresTestes
    {
        /// <summary>
        /// The three points are close but distinct, so the value a point ends with shows which
        /// reading was used.
        /// </summary>
        private static readonly Position2D P1 = new Position2D(-0.384, -0.8203), P2 = new Position2D(-0.3841, -0.8202), P3 = new Position2D(-0.3842, -0.8201);

        [Fact]
        public void ExibirTrocaOPainelCentralEGuardaOTipoDeTela()
        {
            NosDoisGuias(async (h, s, _) =>
            {
                // Panel indexes are configuration 0, navigation 1, operation 2 and report 3.
                async Task Exibir(ICommand comando, int painel, EnumTiposDeTelas tipo)
                {
                    await comando.Executar();
                    Assert.Same(s.ConteudosPrincipais[painel], s.ConteudoAtual);
                    Assert.Equal(tipo, s.EnumTiposDeTelas);
                }
                await Exibir(s.ExibirNavegacao, 1, EnumTiposDeTelas.Navegacao);
                await Exibir(s.ExibirOperacao, 2, EnumTiposDeTelas.Operacao);
                // ExibirRelatorio can be null on a selector; that screen is then skipped.
                if (s.ExibirRelatorio != null) await Exibir(s.ExibirRelatorio, 3, EnumTiposDeTelas.Relatorio);
                await Exibir(s.ExibirConfiguracao, 0, EnumTiposDeTelas.Configuracao);
            });
        }

        [Fact]
        public void BotaoPowerLigaEDesligaOsDoisControladoresReiniciados()
        {
            NosDoisGuias(async (h, s, _) =>
            {
                // Power is pressed only after both controllers exist, so the toggle reaches both.
                await Cenario.AteQue(() => h.Maquina.Controladores.Count == 2, "os dois controladores");
                await s.BotaoPower.Executar();
                // The first press turns every controller on and the second turns them all off.
                await Cenario.AteQue(() => h.Maquina.Controladores.Values.All(c => c.StatusControlador.Status), "os dois ligados");
                await s.BotaoPower.Executar();
                await Cenario.AteQue(() => h.Maquina.Controladores.Values.All(c => !c.StatusControlador.Status), "os dois desligados");
            });
        }

        [Fact]
        public void SairDoPonteHPerguntaEFinalizaOsControladoresSoComSim()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                var s = h.Topo<SeletorPulverizacaoPonteHVeiculoGuia>();
                await Cenario.AteQue(() => h.Maquina.Controladores.Count == 2, "os dois controladores");
                // With the question answered Negative, the first exit leaves the stack and both
                // controllers untouched.
                h.Dialogos.Responder(MessageDialogResult.Negative);
                await s.Sair.Executar();
                var pergunta = Assert.Single(h.Dialogos.Exibidos);
                Assert.True(pergunta.Pergunta);
                Assert.Equal("Deseja sair da aplicação?", pergunta.Titulo);
                // The stack still holds the host's main model with the selector above it.
                Assert.Equal(new object[] { h.Principal, s }, h.Navegacao.Modelos);
                Assert.Equal(2, h.Maquina.Controladores.Count);

                // The second press completes the host's Execucao, empties the stack and removes
                // every controller.
                await s.Sair.Executar();
                await h.Execucao;
                Assert.Empty(h.Navegacao.Modelos);
                Assert.Empty(h.Maquina.Controladores);
            });
        }

        [Fact]
        public void SairDoTransistorDesligaEFinalizaAPulverizacaoSemPerguntar()
        {
            Cenario.Executar(TipoControladorSessao.Transistor, TipoVeiculoSessao.Guia, async h =>
            {
                var s = h.Topo<SeletorPulverizacaoTransistorVeiculoGuia>();
                var pulverizacao = s.ModeloAplicacaoControladorPulverizacaoTransistor;
                await Cenario.AteQue(() => h.Maquina.Controladores.Count == 2, "os dois controladores");
                // Power is switched on first, so exiting has a running controller to turn off.
                await s.BotaoPower.Executar();
                await s.Sair.Executar();
                await h.Execucao;
                // The last two status or finalize messages must be a switch-off followed by
                // finalizing the spraying controller.
                var fim = h.Maquina.Recebidas.Where(m => m is AlterarStatusControlador || m is FinalizarControlador).TakeLast(2).ToList();
                Assert.False(Assert.IsType<AlterarStatusControlador>(fim[0]).Status);
                Assert.Equal(pulverizacao.Identidade, Assert.IsType<FinalizarControlador>(fim[1]).IdentidadeControlando);
                Assert.DoesNotContain(pulverizacao.Identidade, h.Maquina.Controladores.Keys);
                Assert.Empty(h.Navegacao.Modelos);
                // The Transistor exit shows no question.
                Assert.Empty(h.Dialogos.Exibidos);

                // Opened again while the vehicle controller still runs, it restarts both.
                await h.Iniciar();
                // Starting again brings back two controllers and the vehicle's controller.
                await Cenario.AteQue(() => h.Maquina.Controladores.Count == 2 && s.ModeloAplicacaoControladorVeiculoGuia.Controlador != null, "os dois controladores reiniciados");
            });
        }

        [Fact]
        public void NovaMarcacaoDePontoPerguntaERemarcaSoComARespostaDoSeletor()
        {
            // PonteH shows a yes/no warning where NaoAceito re-marks and Ok keeps; Transistor
            // shows a cancel warning where Ok re-marks and NaoAceito keeps.
            Pontos(TipoControladorSessao.PonteH, TipoAvisoSistema.OpcaoSimNao, remarca: OpcoesAvisoSistema.NaoAceito, mantem: OpcoesAvisoSistema.Ok);
            Pontos(TipoControladorSessao.Transistor, TipoAvisoSistema.Cancelar, remarca: OpcoesAvisoSistema.Ok, mantem: OpcoesAvisoSistema.NaoAceito);
        }

        /// <summary>
        /// Marks A at P1 and B at P2, then reads P3 and presses each point button again, answering
        /// the warning that a point already exists.
        /// </summary>
        private static void Pontos(TipoControladorSessao tipo, TipoAvisoSistema tipoAviso, OpcoesAvisoSistema remarca, OpcoesAvisoSistema mantem)
        {
            Cenario.Executar(tipo, TipoVeiculoSessao.Guia, async h =>
            {
                var s = (ISeletorModeloApresentacaoSprayer)h.Principal.ModeloAberto;
                var v = h.Obter<ModeloAplicacaoControladorVeiculoGuia>();
                await s.BotaoRetaAB.Executar();
                await Ler(h, P1);
                await s.BotaoPontoA.Executar();
                await Ler(h, P2);
                await s.BotaoPontoB.Executar();
                // Each point takes the position read just before its button was pressed.
                Assert.Equal((TipoDeLinhaGuia.RetaAb, P1, P2), (v.TipoDeLinha, v.PontoA.Value, v.PontoB.Value));

                await Ler(h, P3);
                // The keep answer leaves point A at P1.
                var aviso = await Responder(h, s.BotaoPontoA, mantem);
                Assert.Equal((tipoAviso, "Nova marcação de ponto", "Deseja fazer uma nova marcação de Ponto A"), (aviso.Tipo, aviso.Titulo, aviso.Linha1));
                Assert.Equal(P1, v.PontoA);
                await Responder(h, s.BotaoPontoA, remarca);
                Assert.Equal(P3, v.PontoA);
                // Point B asks its own question, and the re-mark answer moves it to P3.
                Assert.Equal("Deseja fazer uma nova marcação de Ponto B", (await Responder(h, s.BotaoPontoB, remarca)).Linha1);
                Assert.Equal(P3, v.PontoB);
                Assert.Same(s, h.Navegacao.ModeloAtual);
            });
        }

        /// <summary>
        /// The line type, erase and free-curve buttons must each show their effect on the vehicle
        /// model.
        /// </summary>
        [Fact]
        public void TipoDeLinhaApagarEGravarCurvaLivreChegamAoVeiculo()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                var s = h.Topo<SeletorPulverizacaoPonteHVeiculoGuia>();
                var v = s.ModeloAplicacaoControladorVeiculoGuia;
                await s.BotaoCurvaAB.Executar();
                Assert.Equal(TipoDeLinhaGuia.CurvaAb, v.TipoDeLinha);
                await s.BotaoRetaAB.Executar();
                await s.BotaoPontoA.Executar();
                // Pressing point A before any position reading leaves it null.
                Assert.Null(v.PontoA);
                await Ler(h, P1);
                await s.BotaoPontoB.Executar();
                Assert.Equal(P1, v.PontoB);
                await s.BotaoApagarLinhaTiroReto.Executar();
                // Erasing clears both points.
                Assert.Null(v.PontoA ?? v.PontoB);
                await s.BotaoCurvaLivre.Executar();
                await s.BotaoGravarCurvaLivre.Executar();
                Assert.Equal(TipoDeLinhaGuia.CurvaLivre, v.TipoDeLinha);
                // In a fresh scenario the first recorded curve is numbered 1.
                Assert.Equal(new[] { "Curva Livre 1" }, v.LinhasAbGuardadas);
            });
        }

        /// <summary>
        /// Flags are added only where a position has been read, and the hide button toggles their
        /// visibility.
        /// </summary>
        [Fact]
        public void BandeirasSaoMarcadasNoVeiculoEOcultadasNaNavegacao()
        {
            NosDoisGuias(async (h, s, navegacao) =>
            {
                var v = h.Obter<ModeloAplicacaoControladorVeiculoGuia>();
                await s.BotaoCriarBandeira.Executar();
                // Without a position reading no flag is created.
                Assert.Empty(v.Bandeiras);
                await Ler(h, P1);
                await s.BotaoCriarBandeira.Executar();
                await Ler(h, P2);
                await s.BotaoBandeira.Executar();
                // Both flag buttons add a flag at the latest reading.
                Assert.Equal(new[] { P1, P2 }, v.Bandeiras);
                await s.BotaoOcultarBandeira.Executar();
                Assert.False((bool)navegacao.BandeirasVisiveis);
                await s.BotaoOcultarBandeira.Executar();
                Assert.True((bool)navegacao.BandeirasVisiveis);
            });
        }

        [Fact]
        public void BussolaConfirmaOuVoltaOAnguloDaRetaEOsMenusAlternam()
        {
            NosDoisGuias(async (h, s, navegacao) =>
            {
                var v = h.Obter<ModeloAplicacaoControladorVeiculoGuia>();
                await Cenario.AteQue(() => v.Controlador != null, "o controlador do veiculo");
                // Feeds a reading with the given heading, then aligns the straight line to it.
                async Task Alinhar(float rumo)
                {
                    await Ler(h, P1, rumo);
                    await s.BotaoAlinharTiroReto.Executar();
                }
                await Alinhar(30);
                // Alignment with the compass closed sets the line angle and the compass label
                // together.
                Assert.Equal((30f, 30f), (v.TiroRetoAngle, (float)navegacao.AnguloBussolaLabel));

                await s.BotaoBussola.Executar();
                Assert.True((bool)navegacao.MenuBussola && v.BussolaAberta);
                await Alinhar(75);
                // Cancelling restores the angle held before the compass opened, here 30.
                await ((ICommand)navegacao.ComandoCancelarBussola).Executar();
                Assert.False((bool)navegacao.MenuBussola || v.BussolaAberta);
                Assert.Equal((30f, 30f), (v.TiroRetoAngle, (float)navegacao.AnguloBussolaLabel));

                await s.BotaoBussola.Executar();
                await Alinhar(75);
                // Confirming keeps the angle aligned while the compass was open, 75.
                await ((ICommand)navegacao.ComandoConfirmarBussola).Executar();
                Assert.False((bool)navegacao.MenuBussola || v.BussolaAberta);
                Assert.Equal(75f, v.TiroRetoAngle);

                await s.BotaoBussola.Executar();
                await Alinhar(10);
                // Pressing the compass button again closes it like cancel, keeping 75.
                await s.BotaoBussola.Executar();
                Assert.False((bool)navegacao.MenuBussola || v.BussolaAberta);
                Assert.Equal((75f, 75f), (v.TiroRetoAngle, (float)navegacao.AnguloBussolaLabel));
                // With the compass closed, alignment sets 200 directly, and cancel then has no
                // effect.
                await Alinhar(200);
                await ((ICommand)navegacao.ComandoCancelarBussola).Executar();
                Assert.Equal(200f, v.TiroRetoAngle);

                // The border and realign menus toggle independently, both on and then both off.
                await s.BotaoBordadura.Executar();
                await s.BotaoRealinhar.Executar();
                Assert.True((bool)navegacao.MenuNovoBordadura && (bool)navegacao.MenuRealinhamento);
                await s.BotaoBordadura.Executar();
                await s.BotaoRealinhar.Executar();
                Assert.False((bool)navegacao.MenuNovoBordadura || (bool)navegacao.MenuRealinhamento);
            });
        }

        /// <summary>Runs the test on the PonteH and on the Transistor guidance selector, with its navigation panel.</summary>
        private static void NosDoisGuias(Func<Hospedeiro, ISeletorModeloApresentacaoSprayer, dynamic, Task> teste)
        {
            // Each controller type gets a separate Cenario.Executar, and index 1 is the navigation
            // panel.
            foreach (var tipo in new[] { TipoControladorSessao.PonteH, TipoControladorSessao.Transistor })
                Cenario.Executar(tipo, TipoVeiculoSessao.Guia, h =>
                {
                    var s = (ISeletorModeloApresentacaoSprayer)h.Principal.ModeloAberto;
                    return teste(h, s, s.ConteudosPrincipais[1]);
                });
        }

        /// <summary>
        /// Fixed speed 8, with heading 0 unless given.
        /// </summary>
        private static Task Ler(Hospedeiro h, Position2D posicao, float rumo = 0) => h.Maquina.LerSensorPosicao(Hospedeiro.Dispositivo, posicao, 8, rumo, 12, 1);

        /// <summary>Presses the button, answers the warning it pushes and returns what the warning showed.</summary>
        private static async Task<EntradaAvisoSistema> Responder(Hospedeiro h, ICommand botao, OpcoesAvisoSistema opcao)
        {
            // The press is not awaited yet, because it waits for the warning to be answered.
            var execucao = botao.Executar();
            var aviso = await h.Aviso();
            // The entry is read before answering, while the warning is still open.
            var entrada = aviso.Entrada;
            await aviso.SelecionarOpcao(opcao);
            // Awaiting the press after the answer ensures its effect on the points is applied
            // before returning.
            await execucao;
            return entrada;
        }
    }
}
