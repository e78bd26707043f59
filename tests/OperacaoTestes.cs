/*
 * Tests the operation, manual-actuation, report and information screens of the sprayer selectors
 * through the same test host. The tests feed the host's machine with telemetry and position
 * readings and check what the view models show. Tests that cover several selector types read panel
 * members through dynamic, so one body serves every panel class. Commands that open a screen are
 * started without awaiting and are followed by Cenario.AteQue until that screen is on top. The
 * report tests register telemetry under the selected job and under another job, and UmaColecaoCom
 * checks that each list holds exactly the one item expected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Atuadores;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Acionamento;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoIsoBus;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPonteH;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoTransistor;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Exemplo;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinuaResumida;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.TrabalhosPorAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.Telemetrias;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinuaResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitente.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasIntermitenteResumida.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontualResumida.Dados;
using Solribex.Mathematics.Model.Geographic;
using Xunit;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Testes
{
    public class OperacaoTestes
    {
        /// <summary>The three operation panels are copies; each is reached through its selector.</summary>
        [Theory]
        [InlineData(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia)]
        [InlineData(TipoControladorSessao.Transistor, TipoVeiculoSessao.Nenhum)]
        [InlineData(TipoControladorSessao.IsoBus, TipoVeiculoSessao.Nenhum)]
        public void EncherTanqueAnimaVoltaERecarregaACapacidadeDoDispositivoAvisandoOPercentual(TipoControladorSessao tipo, TipoVeiculoSessao veiculo)
        {
            Cenario.Executar(tipo, veiculo, async h =>
            {
                // The selector is reached through its interface, so the same code works for the
                // PonteH, Transistor and IsoBus selectors.
                var seletor = (ISeletorModeloApresentacaoSprayer)h.Navegacao.ModeloAtual;
                await seletor.ExibirOperacao.Executar();
                // dynamic resolves PorcentagemAtualTanque, CapacidadeTanque and
                // ComandoEncherTanque by name at run time, on whichever panel class the selector
                // shows.
                dynamic painel = seletor.ConteudoAtual;
                // The starting percentage must be 12.2, compared to six decimal places.
                Assert.Equal(12.2, (double)painel.PorcentagemAtualTanque, 6);
                var avisados = new List<string>();
                ((INotifyPropertyChanged)painel).PropertyChanged += (_, e) => avisados.Add(e.PropertyName);

                var run = ((ICommand)painel.ComandoEncherTanque).Executar();
                // AteQue waits until the fill screen is on top. Its text names what is being
                // awaited.
                await Cenario.AteQue(() => h.Topo<EncherTanqueViewModel>() != null, "a tela de encher o tanque");
                var encher = h.Topo<EncherTanqueViewModel>();
                // The fill animation is started but not awaited, so the in-progress state can be
                // checked first: the button is pressed and the not-processing flag is false.
                var animacao = encher.BtnCompletarTanque.Executar();
                Assert.Equal(EstadosDoBotao.Pressionado, encher.EstadoBtnCompletarTanque);
                Assert.False(encher.IsTaskEncherTanqueNaoProcessando);
                await animacao;
                // Once the animation ends, the bar stands at 100, compared to zero decimal places.
                // The button is normal again and the not-processing flag is back to true.
                Assert.Equal(100, encher.BarraDeProgressoValorAtual, 0);
                Assert.Equal(EstadosDoBotao.Normal, encher.EstadoBtnCompletarTanque);
                Assert.True(encher.IsTaskEncherTanqueNaoProcessando);
                await encher.BtnVoltar.Executar();
                await run;

                // Leaving the fill screen with Voltar ends the tank command and leaves only the
                // principal model and the selector on the stack.
                Assert.Equal(new object[] { h.Principal, seletor }, h.Navegacao.Modelos);
                Assert.Equal(2000, (double)painel.CapacidadeTanque);
                // After the reload the capacity reads 2000 and the percentage reads 6.1, half the
                // 12.2 read before. The panel must also have raised a change notice for
                // PorcentagemAtualTanque.
                Assert.Equal(6.1, (double)painel.PorcentagemAtualTanque, 6);
                Assert.Contains("PorcentagemAtualTanque", avisados);
            });
        }

        [Fact]
        public void AcionamentoManualAlternaModoDoseLigadoEAtuadoresEVolta()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                var seletor = h.Topo<SeletorPulverizacaoPonteHVeiculoGuia>();
                var run = ((ConteudoCentralConfiguracaoPonteHViewModel)seletor.ConteudoAtual).ComandoBtnAcionamentoManual.Executar();
                await Cenario.AteQue(() => h.Topo<AcionamentoManualDoComandoViewModel>() != null, "o acionamento manual");
                // The manual-actuation screen starts with the manual option selected.
                var a = h.Topo<AcionamentoManualDoComandoViewModel>();

                Assert.True(a.SelecionadoOpcaoManual);
                // Choosing automatic and then manual moves both the selection flags and the
                // pressed states together, so only one option is ever pressed.
                await a.BtnOpcaoAutomatico.Executar();
                Assert.Equal((false, EstadosDoBotao.Normal, true, EstadosDoBotao.Pressionado),
                    (a.SelecionadoOpcaoManual, a.EstadoBotaoOpcaoManual, a.SelecionadoOpcaoAutomatico, a.EstadoBotaoOpcaoAutomatico));
                await a.BtnOpcaoManual.Executar();
                Assert.Equal((true, EstadosDoBotao.Pressionado, false, EstadosDoBotao.Normal),
                    (a.SelecionadoOpcaoManual, a.EstadoBotaoOpcaoManual, a.SelecionadoOpcaoAutomatico, a.EstadoBotaoOpcaoAutomatico));

                // While plus flashes, a minus press is dropped.
                var mais = a.BtnMais.Executar();
                await a.BtnMenos.Executar();
                // The dropped minus press leaves minus Normal while plus is still pressed. Plus
                // returns to Normal only once its own press finishes.
                Assert.Equal((EstadosDoBotao.Pressionado, EstadosDoBotao.Normal), (a.EstadoBotaoMais, a.EstadoBotaoMenos));
                await mais;
                Assert.Equal(EstadosDoBotao.Normal, a.EstadoBotaoMais);
                // With nothing else flashing, a minus press shows Pressionado until it completes,
                // then Normal.
                var menos = a.BtnMenos.Executar();
                Assert.Equal(EstadosDoBotao.Pressionado, a.EstadoBotaoMenos);
                await menos;
                Assert.Equal(EstadosDoBotao.Normal, a.EstadoBotaoMenos);

                // The on/off command toggles EstadoBtnLigadoDesligado, so two runs return it to
                // false.
                await a.BtnLigadoDesligado.Executar();
                Assert.True(a.EstadoBtnLigadoDesligado);
                await a.BtnLigadoDesligado.Executar();
                Assert.False(a.EstadoBtnLigadoDesligado);

                // Dose 1 and dose 2 behave as a pair, with only the last one chosen pressed.
                await a.BtnDose2.Executar();
                Assert.Equal((EstadosDoBotao.Normal, EstadosDoBotao.Pressionado), (a.EstadoBotaoDose1, a.EstadoBotaoDose2));
                await a.BtnDose1.Executar();
                Assert.Equal((EstadosDoBotao.Pressionado, EstadosDoBotao.Normal), (a.EstadoBotaoDose1, a.EstadoBotaoDose2));

                // Index 2 holds the actuator numbered 3. Running the command with it presses only
                // that actuator, and running it again returns every actuator to Normal.
                Atuador terceiro = a.Atuadores[2];
                await a.BtnOperacaoAtuadores.Executar(terceiro);
                Assert.Equal(new[] { 3 }, a.Atuadores.Where(x => x.Estado == EstadosDoBotao.Pressionado).Select(x => x.NumeroAtuador));
                await a.BtnOperacaoAtuadores.Executar(terceiro);
                Assert.All(a.Atuadores, x => Assert.Equal(EstadosDoBotao.Normal, x.Estado));

                await a.BtnVoltar.Executar();
                await run;
                Assert.Same(seletor, h.Navegacao.ModeloAtual);
            });
        }

        /// <summary>
        /// The IsoBus selector starts no controller, so its continuous summary draws nothing; the
        /// Transistor Guia selector starts one, and the strip is as wide as its sections (3 x 6 m).
        /// </summary>
        [Theory]
        [InlineData(TipoControladorSessao.IsoBus, TipoVeiculoSessao.Nenhum)]
        [InlineData(TipoControladorSessao.Transistor, TipoVeiculoSessao.Guia)]
        public void RelatorioCarregaAsTelemetriasDoTrabalhoSelecionadoENaoAsDeOutro(TipoControladorSessao tipo, TipoVeiculoSessao veiculo)
        {
            Cenario.Executar(tipo, veiculo, async h =>
            {
                var seletor = (ISeletorModeloApresentacaoSprayer)h.Navegacao.ModeloAtual;
                // Only the Guia run waits for the selector's controller to appear before any
                // telemetry is registered.
                var comControlador = veiculo == TipoVeiculoSessao.Guia;
                if (comControlador)
                    await Cenario.AteQue(() => ((ConfiguracaoSprayer)seletor).ModeloAplicacaoControladorPulverizacao.Controlador != null, "o controlador");
                var p = new Position2D(0, 0);
                var agora = DateTime.Now;
                // One telemetry of each kind is created. Each carries a different number so that
                // it can be told apart, and the continuous summary is given a second position,
                // which makes it a segment.
                var itens = new Telemetria[]
                {
                    new TelemetriaContinuaResumida(p, new Position2D(0.001, 0), 1, agora), new TelemetriaIntermitente(p, 2, agora),
                    new TelemetriaIntermitenteResumida(p, 3, agora), new TelemetriaPontual(p, 4, agora), new TelemetriaPontualResumida(p, 5, agora)
                };
                foreach (var item in itens)
                    await h.Maquina.RegistrarTelemetria(Hospedeiro.Dispositivo, DoTrabalho(Hospedeiro.Trabalho), item);
                await h.Maquina.RegistrarTelemetria(Hospedeiro.Dispositivo, DoTrabalho(new IdentidadeTrabalho(8)), new TelemetriaPontual(p, 9, agora));

                await seletor.ExibirRelatorio.Executar();
                dynamic painel = seletor.ConteudoAtual;

                // Each list must hold one collection with exactly the matching instance. The job-8
                // item would make a second punctual item and fail the check.
                UmaColecaoCom(painel.TelemetriasIntermitentes, itens[1]);
                UmaColecaoCom(painel.TelemetriasIntermitentesResumidas, itens[2]);
                UmaColecaoCom(painel.TelemetriasPontuais, itens[3]);
                UmaColecaoCom(painel.TelemetriasPontuaisResumidas, itens[4]);
                IEnumerable<ColecaoTelemetriaContinuaResumida> faixas = painel.TelemetriasContinuasResumidas;
                // The IsoBus run has no controller, so the continuous summaries must be empty and
                // the test stops here.
                if (!comControlador)
                {
                    Assert.Empty(faixas);
                    return;
                }
                // With a controller, there is one strip holding the continuous item itself.
                var faixa = Assert.Single(Assert.Single(faixas).Itens);
                Assert.Same(itens[0], faixa.Telemetria);
                // The expected 18 is the 3 x 6 m width from the summary. Only the first vertex's
                // longitude is checked, to six decimal places.
                Assert.Equal(18, 2 * faixa.Faixa.Vertices[0].Longitude * 111_320, 6);
            });
        }

        [Fact]
        public void RelatorioSemTrabalhoSelecionadoNaoCarregaNada()
        {
            Cenario.Executar(TipoControladorSessao.IsoBus, TipoVeiculoSessao.Nenhum, async h =>
            {
                // Built but not yet run, the selector has handed itself to its panels and has no job.
                var seletor = h.Obter<SeletorPulverizacaoIsoBus>();
                // The panel is resolved from the host before the report is shown. The later Same
                // check proves that the selector displays this very instance.
                var painel = h.Obter<ConteudoCentralRelatorioIsoBusViewModel>();
                await h.Maquina.RegistrarTelemetria(Hospedeiro.Dispositivo, DoTrabalho(Hospedeiro.Trabalho), new TelemetriaPontual(new Position2D(0, 0), 4, DateTime.Now));
                await seletor.ExibirRelatorio.Executar();
                Assert.Same(painel, seletor.ConteudoAtual);
                Assert.Empty(painel.TelemetriasPontuais);
                // Besides showing nothing, the panel must not send the machine any request for
                // punctual telemetry by job.
                Assert.Empty(h.Maquina.Recebidas.OfType<ObterTodasTelemetriasPontualPorTrabalhoPorAplicacao>());
            }, iniciar: false);
        }

        [Fact]
        public void InformacaoDoGpsMostraSatelitesPrecisaoEAsUltimas50PosicoesEInformacaoDoSistemaVolta()
        {
            Cenario.Executar(TipoControladorSessao.Transistor, TipoVeiculoSessao.Guia, async h =>
            {
                var hub = (ConteudoCentralConfiguracaoTransistorViewModel)h.Topo<SeletorPulverizacaoTransistorVeiculoGuia>().ConteudoAtual;
                // A reading is made before the screen opens. The screen must show its satellite
                // count 7 and HDOP 12 as soon as it is on top.
                await h.Maquina.LerSensorPosicao(Hospedeiro.Dispositivo, new Position2D(0, 0), 5, 0, 7, 12);

                var run = hub.ComandoBtnInformacaoDoGps.Executar();
                await Cenario.AteQue(() => h.Topo<InformacaoDoGpsViewModel>() != null, "a informacao do GPS");
                var gps = h.Topo<InformacaoDoGpsViewModel>();
                Assert.Equal((7, 12), (gps.QuantidadeSatelites, gps.PrecisaoHdop));
                // The 51 further readings at latitudes 1 to 51 make 52 in all. Keeping the latest
                // 50 leaves latitudes 2 through 51, and the latest reading gives 9 satellites and
                // HDOP 3.
                for (var i = 1; i <= 51; i++)
                    await h.Maquina.LerSensorPosicao(Hospedeiro.Dispositivo, new Position2D(i, 0), 5, 0, 9, 3);
                Assert.Equal((9, 3), (gps.QuantidadeSatelites, gps.PrecisaoHdop));
                Assert.Equal(Enumerable.Range(2, 50).Select(i => (double)i), gps.PositionsToDrawList.Select(x => x.Latitude));

                await gps.BtnVoltar.Executar();
                await run;
                // After the screen is left with Voltar, a new reading with 4 satellites must not
                // reach it: the count stays at 9.
                await h.Maquina.LerSensorPosicao(Hospedeiro.Dispositivo, new Position2D(99, 0), 5, 0, 4, 1);
                Assert.Equal(9, gps.QuantidadeSatelites);

                run = hub.ComandoBtnInformacaoSistema.Executar();
                await Cenario.AteQue(() => h.Topo<InformacaoDoSistemaViewModel>() != null, "a informacao do sistema");
                var sistema = h.Topo<InformacaoDoSistemaViewModel>();
                // The system-information screen shares the hub's sprayer view model rather than
                // holding its own. It shows no loading indicator and reports a tank capacity of
                // 2000.
                Assert.Same(hub.SprayerViewModel, sistema.SprayerViewModel);
                Assert.False(sistema.ExibirCarregamento);
                Assert.Equal(2000, sistema.SprayerViewModel.DispositivoControlando.Parametros.CapacidadeDoTanqueEmLitros);
                await sistema.BtnConfirmar.Executar();
                await run;
                Assert.IsType<SeletorPulverizacaoTransistorVeiculoGuia>(h.Navegacao.ModeloAtual);
            });

            // Without a guidance vehicle the screen still follows the device's position, and stops
            // when it is left through the hardware back button.
            Cenario.Executar(TipoControladorSessao.IsoBus, TipoVeiculoSessao.Nenhum, async h =>
            {
                // Here the screen is opened on the IsoBus hub. A single reading at latitude 3 must
                // appear in the drawn positions.
                var hub = (ConteudoCentralConfiguracaoIsoBusViewModel)h.Topo<SeletorPulverizacaoIsoBus>().ConteudoAtual;
                var (gps, run) = await Cenario.Abrir<InformacaoDoGpsViewModel>(h, hub.ComandoBtnInformacaoDoGps);
                await h.Maquina.LerSensorPosicao(Hospedeiro.Dispositivo, new Position2D(3, 0), 5, 0, 9, 3);
                Assert.Equal(new[] { 3.0 }, gps.PositionsToDrawList.Select(x => x.Latitude));
                // Leaving through the hardware back path also ends the opening command. The
                // reading at latitude 4 must then leave the drawn list unchanged.
                await gps.VoltarComBackButtonPressAsync(Void.Value);
                await run;
                await h.Maquina.LerSensorPosicao(Hospedeiro.Dispositivo, new Position2D(4, 0), 5, 0, 9, 3);
                Assert.Equal(new[] { 3.0 }, gps.PositionsToDrawList.Select(x => x.Latitude));
            });
        }

        /// <summary>
        /// Pairs a job identity with the spraying application type. This is the key that both the
        /// registered telemetry and the report's job use.
        /// </summary>
        private static IdentidadeTrabalhoPorAplicacao DoTrabalho(IdentidadeTrabalho trabalho) =>
            new IdentidadeTrabalhoPorAplicacao(trabalho, FabricaIdentidadeTipoAplicacao.Pulverizacao);

        /// <summary>
        /// Requires exactly one collection holding exactly one item, and that item must be the same
        /// instance as the one given.
        /// </summary>
        private static void UmaColecaoCom<T>(IEnumerable<ColecaoCamada<T>> lista, object item) where T : class =>
            Assert.Same(item, Assert.Single(Assert.Single(lista).Itens));
    }
}
