/*
 * Drives the configuration screens of the PonteH, Guia selector from start to finish through a
 * test host. Each test opens screens by running view-model commands, checks the navigation stack
 * and the view models' button states and lists, and then closes the screens again. Cenario.Abrir
 * returns a screen together with the still-running task of the command that opened it. A test
 * awaits that task only after the screen has been confirmed, sent back or popped. NoHub supplies
 * the host and the configuration hub that every test starts from, and AbrirSecoes and Visitar
 * shorten the chains of screens the tests reuse.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Traducao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPonteH;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Teste;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Exemplo;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Xunit;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Testes
{
    public class InstalacaoTestes
    {
        /// <summary>
        /// Starts a scenario with a PonteH controller and a Guia vehicle. It reads the selector on
        /// top of the stack and casts its current content to the PonteH configuration hub, so every
        /// test begins on that hub and receives both the host and the hub.
        /// </summary>
        private static void NoHub(Func<Hospedeiro, ConteudoCentralConfiguracaoPonteHViewModel, Task> teste) =>
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia,
                h => teste(h, (ConteudoCentralConfiguracaoPonteHViewModel)h.Topo<SeletorPulverizacaoPonteHVeiculoGuia>().ConteudoAtual));

        /// <summary>Opens the screen with the command, pops it as the back button does and waits for the command.</summary>
        private static async Task Visitar<T>(Hospedeiro h, ICommand comando) where T : class
        {
            // The second item is the opening command's task, which is still running. It stays
            // pending while the screen is open.
            var (tela, execucao) = await Cenario.Abrir<T>(h, comando);
            // Popping the screen directly stands in for the back button, so the screen's own
            // confirm or back command is never run here.
            await h.Navegacao.PopAsync(tela);
            // Awaiting only after the pop checks that the screen leaving the stack is what lets
            // the opening command finish.
            await execucao;
        }

        /// <summary>
        /// Opens installation, then product, then sections, each screen from a button of the one
        /// below it. All three are left on the stack and their command tasks are dropped, for tests
        /// that only need to start from the sections screen.
        /// </summary>
        private static async Task<(ConfiguracaoDeInstalacaoViewModel, ConfigurarProdutoViewModel, ConfigurarSecoesViewModel)> AbrirSecoes(Hospedeiro h, ConteudoCentralConfiguracaoPonteHViewModel hub)
        {
            var (instalacao, _) = await Cenario.Abrir<ConfiguracaoDeInstalacaoViewModel>(h, hub.ComandoBtnConfiguracaoDeInstalacao);
            var (produto, _) = await Cenario.Abrir<ConfigurarProdutoViewModel>(h, instalacao.BtnProduto);
            var (secoes, _) = await Cenario.Abrir<ConfigurarSecoesViewModel>(h, produto.BtnConfigurarSecoes);
            return (instalacao, produto, secoes);
        }

        [Fact]
        public void InstalacaoProdutoESecoesAbremSuasTelasEVoltamAoSeletor()
        {
            NoHub(async (h, hub) =>
            {
                var seletor = h.Topo<SeletorPulverizacaoPonteHVeiculoGuia>();
                var (instalacao, execInstalacao) = await Cenario.Abrir<ConfiguracaoDeInstalacaoViewModel>(h, hub.ComandoBtnConfiguracaoDeInstalacao);
                // Modelos lists the stack from bottom to top. Opening installation must push
                // exactly one screen over the selector, with nothing left behind by earlier steps.
                Assert.Equal(new object[] { h.Principal, seletor, instalacao }, h.Navegacao.Modelos);
                await Visitar<ConfigurarGuiaDeNavegacaoViewModel>(h, instalacao.BtnConfigurarGuiaDeNavegacao);
                await Visitar<ConfigurarBotoeiraDeTrabalhoViewModel>(h, instalacao.BtnConfigurarBotoeiraDeTrabalho);
                // Each Visitar opens a sub-screen and pops it. The next Visitar therefore runs
                // from the installation screen again, not from inside the previous sub-screen.
                await Visitar<ConfigurarVelocidadeSimulacaoStartViewModel>(h, instalacao.BtnSimularVelocidadeNoStart);

                var (produto, execProduto) = await Cenario.Abrir<ConfigurarProdutoViewModel>(h, instalacao.BtnProduto);
                await Visitar<ConfiguracaoSensorPressaoViewModel>(h, produto.BtnSensorDePressao);
                await Visitar<ConfigurarTanqueViewModel>(h, produto.BtnConfigurarTanque);
                await Visitar<FaixaDeErroDoComandoViewModel>(h, produto.BtnFaixaDeErroDoComando);
                await Visitar<EnderecoDaEletronicaViewModel>(h, produto.BtnEnderecoDaEletronica);

                var (secoes, execSecoes) = await Cenario.Abrir<ConfigurarSecoesViewModel>(h, produto.BtnConfigurarSecoes);
                var (largura, execLargura) = await Cenario.Abrir<LarguraDasSecoesViewModel>(h, secoes.BtnLarguraDasSecoes);
                // While the width screen is open, the sections screen shows its width button as
                // pressed. The next assertions check that confirming the width screen resets it to
                // Normal.
                Assert.Equal(EstadosDoBotao.Pressionado, secoes.EstadoBtnLarguraDasSecoes);
                await largura.BtnConfirmar.Executar();
                await execLargura;
                Assert.Equal(EstadosDoBotao.Normal, secoes.EstadoBtnLarguraDasSecoes);
                await Visitar<DistanciaEntreGpsEaAplicacaoViewModel>(h, secoes.BtnDistanciaEntreOGpsEAAplicacao);
                await Visitar<InerciaDoCorteDasSecoesViewModel>(h, secoes.BtnInerciaDoCorteDeSecao);
                await Visitar<DistanciaEntreGpsEaSecaoCentralViewModel>(h, secoes.BtnDeslocamentoDaSecaoCentral);

                // The screens are confirmed from the top down. Each opening task is awaited right
                // after its screen's confirm, so each level has really returned before the one
                // below is closed.
                await secoes.BtnConfirmar.Executar();
                await execSecoes;
                await produto.BtnConfirmar.Executar();
                await execProduto;
                await instalacao.BtnConfirmar.Executar();
                await execInstalacao;
                // After the three confirms, only the principal model and the selector remain, so
                // no sub-screen is left on the stack.
                Assert.Equal(new object[] { h.Principal, seletor }, h.Navegacao.Modelos);
            });
        }

        [Fact]
        public void ProdutoOfereceDozeSecoesEOBotaoDoSensorSegueACaixaDeSelecao()
        {
            NoHub(async (h, hub) =>
            {
                var (_, produto, secoes) = await AbrirSecoes(h, hub);
                // The offered section counts are 1 through 12 in order. The starting selection is
                // expected to be none of them.
                Assert.Equal(Enumerable.Range(1, 12), produto.ListaQuantidadeDeSecoes);
                Assert.DoesNotContain(produto.QuantidadeDeSecoesSelecionadas, produto.ListaQuantidadeDeSecoes);
                Assert.Equal(EnumTipoControlador.ComandoSemRetornoCalibrado, produto.TipoDeControleSelecionado);

                // The pressure-sensor button follows its check box both ways: Desabilitado while
                // unticked, Normal once ticked, and Desabilitado again when unticked.
                Assert.Equal(EstadosDoBotao.Desabilitado, produto.EstadoBtnSensorDePressao);
                produto.CheckBoxSensorDePressao = true;
                Assert.Equal(EstadosDoBotao.Normal, produto.EstadoBtnSensorDePressao);
                produto.CheckBoxSensorDePressao = false;
                Assert.Equal(EstadosDoBotao.Desabilitado, produto.EstadoBtnSensorDePressao);

                // The central-displacement button on the sections screen follows its own check box
                // in the same way.
                Assert.Equal(EstadosDoBotao.Desabilitado, secoes.EstadoBtnDeslocamentoDaSecaoCentral);
                secoes.CheckBoxDeslocamentoSecaoCentral = true;
                Assert.Equal(EstadosDoBotao.Normal, secoes.EstadoBtnDeslocamentoDaSecaoCentral);
                secoes.CheckBoxDeslocamentoSecaoCentral = false;
                Assert.Equal(EstadosDoBotao.Desabilitado, secoes.EstadoBtnDeslocamentoDaSecaoCentral);
            });
        }

        [Fact]
        public void BotoeiraOfereceDozeEnderecosELigaEMostraOAvisoDeInverterLeitura()
        {
            NoHub(async (h, hub) =>
            {
                var (instalacao, _) = await Cenario.Abrir<ConfiguracaoDeInstalacaoViewModel>(h, hub.ComandoBtnConfiguracaoDeInstalacao);
                var (botoeira, execBotoeira) = await Cenario.Abrir<ConfigurarBotoeiraDeTrabalhoViewModel>(h, instalacao.BtnConfigurarBotoeiraDeTrabalho);
                // Twelve consecutive addresses starting at 215496 are offered, and the first of
                // them is selected when the screen opens.
                Assert.Equal(Enumerable.Range(215496, 12), botoeira.ListaDeEndereco);
                Assert.Equal(botoeira.ListaDeEndereco[0], botoeira.EnderecoSelecionado);
                Assert.Equal(TipoDeBotoeira.Switch, botoeira.TipoDeBotoeiraSelecionada);
                // The power command toggles AplicacaoLigada, so two runs bring it back to false.
                await botoeira.BtnConfiguracaoPower.Executar();
                Assert.True(botoeira.AplicacaoLigada);
                await botoeira.BtnConfiguracaoPower.Executar();
                Assert.False(botoeira.AplicacaoLigada);

                // The command is started without awaiting because it waits for the warning to be
                // answered. h.Aviso() then yields the warning it shows.
                var execAviso = botoeira.ComandoAvisoInverterLeituraDoSensorPopUp.Executar();
                var aviso = await h.Aviso();
                Assert.Equal(TipoAvisoSistema.Sucesso, aviso.Entrada.Tipo);
                Assert.Equal(ListaTextos.AvisoInverterLeituraDoSensorPopUpTitulo, aviso.Entrada.Titulo);
                // The first line is the Linha1 text formatted under the current culture. Three
                // line breaks are placed as argument 0 and the Linha2 text as argument 1, so both
                // parts appear in a single line field.
                Assert.Equal(string.Format(CultureInfo.CurrentCulture, ListaTextos.AvisoInverterLeituraDoSensorPopUpLinha1, "\n\n\n",
                    ListaTextos.AvisoInverterLeituraDoSensorPopUpLinha2), aviso.Entrada.Linha1);
                // Choosing Ok is what completes the warning command. Its task is awaited only
                // after the choice.
                await aviso.SelecionarOpcao(OpcoesAvisoSistema.Ok);
                await execAviso;
                // Answering the warning must not navigate anywhere: the button-panel screen is
                // still on top.
                Assert.Same(botoeira, h.Topo<ConfigurarBotoeiraDeTrabalhoViewModel>());
                await botoeira.BtnVoltar.Executar();
                await execBotoeira;
            });
        }

        [Fact]
        public void EnderecoDaEletronicaListaAsPecasDaTabelaEAbreSuasTelas()
        {
            NoHub(async (h, hub) =>
            {
                // The electronics-address screen is opened here straight from the hub's own
                // command, not through the product screen.
                var (eletronica, execEletronica) = await Cenario.Abrir<EnderecoDaEletronicaViewModel>(h, hub.ComandoBtnEnderecoDaEletronica);
                var tabela = eletronica.ListaDeEnderecoEletronica;
                // The table must hold 20 rows. For each Tipo, the Componente values must equal the
                // view model's numbered list with that type's prefix, in the same order. This ties
                // the table to the Comandos, Sensores and Atuadores lists.
                Assert.Equal(20, tabela.Count);
                Assert.Equal(tabela.Where(l => l.Tipo == "Comando").Select(l => l.Componente), eletronica.Comandos.Select(n => "Comando " + n));
                Assert.Equal(tabela.Where(l => l.Tipo == "Sensor").Select(l => l.Componente), eletronica.Sensores.Select(n => "Sensor " + n));
                Assert.Equal(tabela.Where(l => l.Tipo == "Atuador").Select(l => l.Componente), eletronica.Atuadores.Select(n => "Atuador " + n));
                // The section list is exactly 1, 2, 3.
                Assert.Equal(new[] { 1, 2, 3 }, eletronica.Secoes);

                // Each sub-screen is opened from its electronics command and popped, so the
                // electronics screen is back on top before the next visit.
                await Visitar<ConfiguracaoAvancadaDeControleViewModel>(h, eletronica.ConfiguracaoAvancadaDeControle);
                await Visitar<ConfiguracaoDeEnderecoDoComandoViewModel>(h, eletronica.ConfiguracaoDeEnderecoDoComando);
                await Visitar<PulsosFluxometroDoComandoViewModel>(h, eletronica.PulsosFluxometroDoComando);
                await Visitar<ConfiguracaoEnderecoSensorDePressaoViewModel>(h, eletronica.ConfiguracaoEnderecoSensorDePressao);
                await Visitar<ConfiguracaoSensorPressaoViewModel>(h, eletronica.ConfiguracaoSensorPressao);
                await Visitar<InerciaDoCorteDasSecoesViewModel>(h, eletronica.InerciaDoCorteDasSecoes);
                await Visitar<ConfiguracaoDeEnderecoAtuadorViewModel>(h, eletronica.ConfiguracaoDeEnderecoAtuador);
                await Visitar<InerciaDoCorteDeSecaoAtuadorViewModel>(h, eletronica.InerciaDoCorteDeSecaoAtuador);

                // The zero-pressure warning is a ConfirmacaoImportanteSuperior. It is answered
                // with Confirmar rather than Ok, and the electronics screen stays current
                // afterwards.
                var execAviso = eletronica.AvisoZerarSensorPressaoPopUp.Executar();
                var aviso = await h.Aviso();
                Assert.Equal(TipoAvisoSistema.ConfirmacaoImportanteSuperior, aviso.Entrada.Tipo);
                Assert.Equal(ListaTextos.AvisoZerarSensorPressaoPopUpTitulo, aviso.Entrada.Titulo);
                Assert.Equal(ListaTextos.AvisoZerarSensorPressaoPopUpLinha1, aviso.Entrada.Linha1);
                await aviso.SelecionarOpcao(OpcoesAvisoSistema.Confirmar);
                await execAviso;
                Assert.Same(eletronica, h.Navegacao.ModeloAtual);

                await eletronica.BtnConfirmar.Executar();
                await execEletronica;
                // Confirming the electronics screen returns straight to the selector, because it
                // was opened directly from the hub.
                Assert.IsType<SeletorPulverizacaoPonteHVeiculoGuia>(h.Navegacao.ModeloAtual);
            });
        }

        [Fact]
        public void SeletoresDeEnderecoOferecemDozeModulosEDozeSaidasComOPrimeiroEscolhido()
        {
            NoHub(async (h, hub) =>
            {
                // Every address screen offers the same twelve module values starting at 2548791
                // and the same twelve output values starting at 548. Each screen starts with the
                // first of each, which gives the pair (2548791, 548).
                var modulos = Enumerable.Range(2548791, 12);
                var saidas = Enumerable.Range(548, 12);
                // The command-address screen is opened straight from the hub's ComandoBtnEndereco.
                // It is closed by confirming before the electronics screen is opened.
                var (comando, execComando) = await Cenario.Abrir<ConfiguracaoDeEnderecoDoComandoViewModel>(h, hub.ComandoBtnEndereco);
                Assert.Equal(modulos, comando.ListaEnderecoDoModulo);
                Assert.Equal(saidas, comando.ListaEnderecoDoSaida);
                Assert.Equal((2548791, 548), (comando.EnderecoDoModuloSelecionada, comando.EnderecoDoSaidaSelecionada));
                await comando.BtnConfirmar.Executar();
                await execComando;

                // The electronics screen's task is dropped. It stays open as the base that the
                // sensor and actuator address screens return to.
                var (eletronica, _) = await Cenario.Abrir<EnderecoDaEletronicaViewModel>(h, hub.ComandoBtnEnderecoDaEletronica);
                var (sensor, execSensor) = await Cenario.Abrir<ConfiguracaoEnderecoSensorDePressaoViewModel>(h, eletronica.ConfiguracaoEnderecoSensorDePressao);
                Assert.Equal(modulos, sensor.ListaDeEnderecosModulo);
                Assert.Equal(saidas, sensor.ListaDeEnderecosSaida);
                Assert.Equal((2548791, 548), (sensor.EnderecoModuloSelecionado, sensor.EnderecoSaidaSelecionado));
                // The sensor screen is left through Voltar and the actuator screen through
                // Confirmar. Both routes must end back on the electronics screen.
                await sensor.BtnVoltar.Executar();
                await execSensor;

                var (atuador, execAtuador) = await Cenario.Abrir<ConfiguracaoDeEnderecoAtuadorViewModel>(h, eletronica.ConfiguracaoDeEnderecoAtuador);
                Assert.Equal(modulos, atuador.ListaDeEnderecosDoModulo);
                Assert.Equal(saidas, atuador.ListaDeEnderecoDoSaida);
                Assert.Equal((2548791, 548), (atuador.EnderecosDoModulo, atuador.EnderecoDoSaida));
                await atuador.BtnConfirmar.Executar();
                await execAtuador;
                Assert.Same(eletronica, h.Topo<EnderecoDaEletronicaViewModel>());
            });
        }

        [Fact]
        public void LarguraDasSecoesPercorreAsTresSecoesPelasSetasEGuardaCadaLargura()
        {
            NoHub(async (h, hub) =>
            {
                var (_, _, secoes) = await AbrirSecoes(h, hub);
                var (largura, _) = await Cenario.Abrir<LarguraDasSecoesViewModel>(h, secoes.BtnLarguraDasSecoes);
                // The width screen opens in arrow mode, with the table hidden and section 1
                // selected.
                Assert.Equal((true, false, 1), (largura.SetasSecoesVisiveis, largura.TabelaListaDeSecoesVisiveis, largura.NumeroSecaoSelecionada));
                // Each pass types a value into the shared entry and presses the right arrow. The
                // value is kept for the current section before moving on, so sections 1, 2 and 3
                // receive 50, 60 and 70.
                foreach (var (numero, valor) in new[] { (1, 50), (2, 60), (3, 70) })
                {
                    Assert.Equal(numero, largura.NumeroSecaoSelecionada);
                    largura.NumericEntryDistribuidorDeValores = valor;
                    await largura.BtnSetaDireita.Executar();
                }
                Assert.Equal((50, 60, 70), (largura.NumericEntrySecao1, largura.NumericEntrySecao2, largura.NumericEntrySecao3));
                // The right arrow after section 3 wraps round to section 1, and the shared entry
                // then shows that section's stored 50.
                Assert.Equal((1, 50), (largura.NumeroSecaoSelecionada, largura.NumericEntryDistribuidorDeValores));
                // The left arrow from section 1 wraps to section 3 and shows 70. A second press
                // reaches section 2 with 60.
                await largura.BtnSetaEsquerda.Executar();
                Assert.Equal((3, 70), (largura.NumeroSecaoSelecionada, largura.NumericEntryDistribuidorDeValores));
                await largura.BtnSetaEsquerda.Executar();
                Assert.Equal((2, 60), (largura.NumeroSecaoSelecionada, largura.NumericEntryDistribuidorDeValores));
                // Only the selected section is marked Selecionado. The other two are
                // NaoSelecionado.
                Assert.Equal(new[] { EstadosDasSecoes.NaoSelecionado, EstadosDasSecoes.Selecionado, EstadosDasSecoes.NaoSelecionado },
                    new[] { largura.EstadoDaSecao1, largura.EstadoDaSecao2, largura.EstadoDaSecao3 });

                // Switching to the table hides the arrows. Switching back keeps section 2 selected
                // instead of resetting to section 1.
                await largura.NavegarTabela.Executar();
                Assert.Equal((false, true), (largura.SetasSecoesVisiveis, largura.TabelaListaDeSecoesVisiveis));
                await largura.NavegarSetas.Executar();
                Assert.Equal((true, false, 2), (largura.SetasSecoesVisiveis, largura.TabelaListaDeSecoesVisiveis, largura.NumeroSecaoSelecionada));
            });
        }

        [Fact]
        public void VelocidadeDeSimulacaoMostraOAvisoDeVelocidade()
        {
            NoHub(async (h, hub) =>
            {
                var (velocidade, execVelocidade) = await Cenario.Abrir<ConfigurarVelocidadeSimulacaoStartViewModel>(h, hub.ComandoBtnVelocidadeDeSimulacao);
                // The simulation speed starts at zero.
                Assert.Equal(0f, velocidade.VelocidadeDeSimulacao);
                // The information command waits for the warning to be answered, so it is started
                // first. The warning is then fetched from the host.
                var execAviso = velocidade.BtnInformacaoAvisoVelocidade.Executar();
                var aviso = await h.Aviso();
                Assert.Equal(TipoAvisoSistema.AvisoOperador, aviso.Entrada.Tipo);
                Assert.Equal((ListaTextos.AvisoVelocidadeTitulo, ListaTextos.AvisoVelocidadeLinha1), (aviso.Entrada.Titulo, aviso.Entrada.Linha1));
                await aviso.SelecionarOpcao(OpcoesAvisoSistema.Ok);
                await execAviso;
                // Answering Ok leaves the speed screen on top. Only Voltar then closes it and ends
                // the opening command.
                Assert.Same(velocidade, h.Topo<ConfigurarVelocidadeSimulacaoStartViewModel>());
                await velocidade.BtnVoltar.Executar();
                await execVelocidade;
            });
        }

        [Fact]
        public void DistanciasAlternamEntreParaFrenteEParaTras()
        {
            NoHub(async (h, hub) =>
            {
                var (_, _, secoes) = await AbrirSecoes(h, hub);
                var (aplicacao, execAplicacao) = await Cenario.Abrir<DistanciaEntreGpsEaAplicacaoViewModel>(h, secoes.BtnDistanciaEntreOGpsEAAplicacao);
                // Forward starts pressed and backward normal. Each button makes itself the only
                // pressed one, and pressing the other swaps them back.
                Assert.Equal((EstadosDoBotao.Pressionado, EstadosDoBotao.Normal), (aplicacao.EstadoBtnDistanciaGpsAplicacaoParaFrente, aplicacao.EstadoBtnDistanciaGpsAplicacaoParaTras));
                await aplicacao.BtnDistanciaGpsAplicacaoParaTras.Executar();
                Assert.Equal((EstadosDoBotao.Normal, EstadosDoBotao.Pressionado), (aplicacao.EstadoBtnDistanciaGpsAplicacaoParaFrente, aplicacao.EstadoBtnDistanciaGpsAplicacaoParaTras));
                await aplicacao.BtnDistanciaGpsAplicacaoParaFrente.Executar();
                Assert.Equal((EstadosDoBotao.Pressionado, EstadosDoBotao.Normal), (aplicacao.EstadoBtnDistanciaGpsAplicacaoParaFrente, aplicacao.EstadoBtnDistanciaGpsAplicacaoParaTras));
                await aplicacao.BtnConfirmar.Executar();
                await execAplicacao;

                // The check box is ticked first, because the central-displacement button is
                // Desabilitado while it is unticked.
                secoes.CheckBoxDeslocamentoSecaoCentral = true;
                var (central, execCentral) = await Cenario.Abrir<DistanciaEntreGpsEaSecaoCentralViewModel>(h, secoes.BtnDeslocamentoDaSecaoCentral);
                Assert.Equal((EstadosDoBotao.Pressionado, EstadosDoBotao.Normal), (central.EstadoBtnDistanciaGpsSecaoCentralParaFrente, central.EstadoBtnDistanciaGpsSecaoCentralParaTras));
                await central.BtnDistanciaGpsSecaoCentralParaTras.Executar();
                Assert.Equal((EstadosDoBotao.Normal, EstadosDoBotao.Pressionado), (central.EstadoBtnDistanciaGpsSecaoCentralParaFrente, central.EstadoBtnDistanciaGpsSecaoCentralParaTras));
                await central.BtnDistanciaGpsSecaoCentralParaFrente.Executar();
                Assert.Equal((EstadosDoBotao.Pressionado, EstadosDoBotao.Normal), (central.EstadoBtnDistanciaGpsSecaoCentralParaFrente, central.EstadoBtnDistanciaGpsSecaoCentralParaTras));
                await central.BtnVoltar.Executar();
                await execCentral;
                // Closing the central-distance screen with Voltar returns to the sections screen,
                // which stays on top.
                Assert.Same(secoes, h.Topo<ConfigurarSecoesViewModel>());
            });
        }

        [Fact]
        public void DoseTeoricaAlternaTaxaFixaEVariadaAbreLarguraERecusaSessaoNula()
        {
            NoHub(async (h, hub) =>
            {
                // The calibration screen is opened from the hub, and the dose screen from the
                // calibration screen's button.
                var (calibracao, _) = await Cenario.Abrir<TesteDeCalibracaoDoComandoInformacaoViewModel>(h, hub.ComandoBtnTesteDeCalibracao);
                var (dose, execDose) = await Cenario.Abrir<DoseTeoricaViewModel>(h, calibracao.BtnDoseTeorica);
                // The dose screen opens on the variable-rate view. Each run of the image command
                // swaps the fixed and variable views, so two runs restore the start.
                Assert.Equal((false, true), (dose.TelaTaxaFixaVisivel, dose.TelaTaxaVariadaVisivel));
                await dose.BtnImagemDoseTeoricaClicada.Executar();
                Assert.Equal((true, false), (dose.TelaTaxaFixaVisivel, dose.TelaTaxaVariadaVisivel));
                await dose.BtnImagemDoseTeoricaClicada.Executar();
                Assert.Equal((false, true), (dose.TelaTaxaFixaVisivel, dose.TelaTaxaVariadaVisivel));
                await Visitar<LarguraDasSecoesViewModel>(h, dose.BtnLarguraDasSecoes);
                await dose.BtnVoltar.Executar();
                await execDose;
                Assert.Same(calibracao, h.Topo<TesteDeCalibracaoDoComandoInformacaoViewModel>());

                // A presenter for the dose screen, whose parameter type is SessaoDoDispositivo, is
                // taken from the host's factory. It is pushed with a null session.
                var presenter = h.Obter<Factory<PresenterBase<DoseTeoricaViewModel, SessaoDoDispositivo, Void>>>().Create();
                var erro = await Assert.ThrowsAsync<ArgumentNullException>(() => h.Navegacao.PushAsync(presenter, null));
                // The rejection names the sessaoDoDispositivo parameter. The calibration screen
                // remains current, so the failed push leaves the stack unchanged.
                Assert.Equal("sessaoDoDispositivo", erro.ParamName);
                Assert.Same(calibracao, h.Navegacao.ModeloAtual);
            });
        }
    }
}
