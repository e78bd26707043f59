/*
 * Tests the root screen and the sprayer view model of the spraying application against a simulated
 * machine, each test running its async body inside Cenario.Executar with a controller type and a
 * vehicle type. Tests passing iniciar: false open the root themselves through AbrirRoot; the
 * others start from a selector already on the navigation stack. Each test drives commands and then
 * checks the navigation stack, the dialogs shown, the messages the machine received and the view
 * model state. Changes that arrive asynchronously are awaited with Cenario.AteQue, which takes a
 * condition and a description of what is being waited for.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.PopUp;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer.Util;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoIsoBus;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Sprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Works;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Exemplo;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.ConfiguracaoAplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.DispositivosAplicativo;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasContinua;
using Solribex.Maquina.Cadastro.DominioOperacao.Mensagens.TelemetriasPontual;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado.ModuloBasico;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.TrabalhosPorAplicacao.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasContinua.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.TelemetriasPontual.Dados;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Xunit;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Testes
{
    /// <summary>
    /// Every test builds its own scenario, so no state is shared between tests.
    /// </summary>
    public class RootENavegacaoTestes
    {
        /// <summary>
        /// Runs once for each guidance controller type, PonteH and Transistor, both with a guidance
        /// vehicle.
        /// </summary>
        [Theory]
        [InlineData(TipoControladorSessao.PonteH)]
        [InlineData(TipoControladorSessao.Transistor)]
        public void PainelDeNavegacaoGuiaMostraAsCamadasDoMonitorAVelocidadeEORumo(TipoControladorSessao tipo)
        {
            Cenario.Executar(tipo, TipoVeiculoSessao.Guia, async h =>
            {
                // The current model is cast to the selector interface so the same body works for
                // both controller types.
                var seletor = (ISeletorModeloApresentacaoSprayer)h.Navegacao.ModeloAtual;
                // The navigation panel must be shown first, because ConteudoAtual is read right
                // after and must be that panel.
                await seletor.ExibirNavegacao.Executar();
                // The panel is read through dynamic, so its member names are bound at run time and
                // a renamed member fails only when the test runs.
                dynamic painel = seletor.ConteudoAtual;
                // Both telemetry readings are registered for the host's job under the spraying
                // application type, which the panel's collections follow.
                var trabalho = new IdentidadeTrabalhoPorAplicacao(Hospedeiro.Trabalho, FabricaIdentidadeTipoAplicacao.Pulverizacao);
                await h.Maquina.RegistrarTelemetria(Hospedeiro.Dispositivo, trabalho, new TelemetriaContinua(new Position2D(-0.384, -0.82), 1, DateTime.Now));
                await h.Maquina.RegistrarTelemetria(Hospedeiro.Dispositivo, trabalho, new TelemetriaPontual(new Position2D(-0.384, -0.82), 2, DateTime.Now));
                // Exactly one continuous collection appears, with a fixed legend, while the single
                // point collection has no legend.
                Assert.IsType<LegendaFixa>(Assert.Single((IEnumerable<ColecaoTelemetriaContinua>)painel.ColecaoDeColecaoTelemetriaContinua).Legenda);
                Assert.Null(Assert.Single((IEnumerable<ColecaoTelemetriaPontual>)painel.ColecaoDeColecaoTelemetriaPontual).Legenda);

                // Position readings are fed only after the vehicle controller exists; the speed
                // and heading checks below depend on them.
                await Cenario.AteQue(() => h.Obter<ModeloAplicacaoControladorVeiculoGuia>().Controlador != null, "o controlador do veiculo");
                await h.Maquina.LerSensorPosicao(Hospedeiro.Dispositivo, new Position2D(-0.384, -0.82), 7.5f, 90f, 9, 1);
                // The compass rotation is the heading negated: a heading of 90 shows as -90, and
                // the speed of 7.5 is shown as it is.
                Assert.Equal((7.5f, -90.0), ((float)painel.VelocidadeVisivel, (double)painel.RotacaoBussola));
                await h.Maquina.LerSensorPosicao(Hospedeiro.Dispositivo, new Position2D(-0.384, -0.82), 0.8f, 45f, 9, 1);
                // A speed of 0.8 is shown as 0, while the heading of 45 still turns the compass to
                // -45.
                Assert.Equal((0f, -45.0), ((float)painel.VelocidadeVisivel, (double)painel.RotacaoBussola));
            });
        }

        /// <summary>
        /// Creates the root presenter from the host's factory and pushes it. It returns once the
        /// model reports Iniciado, so its loading is finished before any assertion runs. The push
        /// task is returned without being awaited. It completes only when the root leaves the
        /// stack, which RootIniciaEParaASimulacao awaits after exiting.
        /// </summary>
        private static async Task<(RootViewModel Root, Task Execucao)> AbrirRoot(Hospedeiro h)
        {
            // Each call creates a new presenter and root model from the factory.
            var presenter = h.Obter<Factory<PresenterBase<RootViewModel, bool, Void>>>().Create();
            var execucao = h.Navegacao.PushAsync(presenter, false);
            await presenter.Model.Iniciado;
            return (presenter.Model, execucao);
        }

        /// <summary>
        /// Opens the root after the machine's session has been closed.
        /// </summary>
        [Fact]
        public void RootSemSessaoAbertaAvisaESegueSemCarregarOSprayer()
        {
            Cenario.Executar(TipoControladorSessao.IsoBus, TipoVeiculoSessao.Nenhum, async h =>
            {
                // The session is closed before the root opens, so the root finds no session while
                // loading.
                h.Maquina.FecharSessao();
                var (root, _) = await AbrirRoot(h);
                // Exactly one warning is shown, with the session title and the text key.
                var aviso = Assert.Single(h.Dialogos.Exibidos);
                Assert.Equal(("Sessao do dispositivo nao está aberta", "SessaoNaoAberta"), (aviso.Titulo, aviso.Texto));
                Assert.Null(root.SessaoDoDispositivo);
                Assert.Null(root.SprayerViewModel.TrabalhoSelecionado);
                // The root stays on top of the stack, so the missing session does not close it.
                Assert.Same(root, h.Navegacao.ModeloAtual);
            }, iniciar: false);
        }

        /// <summary>
        /// With an open session the root holds the host's session object itself, loads job "Talhao
        /// 1" and shows no dialog.
        /// </summary>
        [Fact]
        public void RootComSessaoCarregaOSprayerTrocaOsCincoPaineisEAbreADoseComASessao()
        {
            Cenario.Executar(TipoControladorSessao.IsoBus, TipoVeiculoSessao.Nenhum, async h =>
            {
                var (root, _) = await AbrirRoot(h);
                Assert.Same(h.Sessao, root.SessaoDoDispositivo);
                Assert.Equal("Talhao 1", root.SprayerViewModel.TrabalhoSelecionado.Nome);
                Assert.Empty(h.Dialogos.Exibidos);

                // Each row pairs a root command with the screen value and the panel type it must
                // produce, in the order they are run.
                var paineis = new (ICommand Comando, EnumTelaRoot Tela, Type Painel)[]
                {
                    (root.ExibirOperacao, EnumTelaRoot.Operacao, typeof(ConteudoCentralOperacaoIsoBusViewModel)),
                    (root.ExibirNavegacao, EnumTelaRoot.Navegacao, typeof(ConteudoCentralNavegacaoIsoBusViewModel)),
                    (root.ExibirNavegacao2, EnumTelaRoot.Navegacao2, typeof(ConteudoCentralNavegacao2ViewModel)),
                    (root.ExibirRelatorio, EnumTelaRoot.Relatorio, typeof(ConteudoCentralRelatorioIsoBusViewModel)),
                    (root.ExibirConfiguracao, EnumTelaRoot.Configuracao, typeof(ConteudoCentralConfiguracaoIsoBusViewModel))
                };
                // Every command has to set both the screen value and the central panel; checking
                // only one would let them drift apart.
                foreach (var (comando, tela, painel) in paineis)
                {
                    await comando.Executar();
                    Assert.Equal(tela, root.EnumTelaRoot);
                    Assert.IsType(painel, root.ConteudoAtual);
                }

                // The dose screen is pushed with the root's session; leaving it returns to the root.
                var dose = root.BtnDoseTeorica.Executar();
                // The dose command is not awaited, because its task ends only when the dose screen
                // closes, so the test waits for that screen to reach the top.
                await Cenario.AteQue(() => h.Topo<DoseTeoricaViewModel>() != null, "a tela de dose");
                await h.Topo<DoseTeoricaViewModel>().BtnVoltar.Executar();
                // Once BtnVoltar has popped the dose screen, the command task started above
                // completes.
                await dose;
                Assert.Same(root, h.Navegacao.ModeloAtual);
            }, iniciar: false);
        }

        /// <summary>
        /// The simulation command toggles: the first run starts the controller, the second stops
        /// it.
        /// </summary>
        [Fact]
        public void RootIniciaEParaASimulacaoESairSoTerminaComSimSemEncerrarOProcesso()
        {
            Cenario.Executar(TipoControladorSessao.IsoBus, TipoVeiculoSessao.Nenhum, async h =>
            {
                var (root, execucao) = await AbrirRoot(h);
                await root.ComandoInicarPararSimulacao.Executar();
                Assert.True(root.SprayerViewModel.Operando);
                // While operating, the machine has exactly one controller, and the sprayer holds
                // that same instance.
                Assert.Same(Assert.Single(h.Maquina.Controladores).Value, root.SprayerViewModel.Controlador);

                await root.ComandoInicarPararSimulacao.Executar();
                Assert.False(root.SprayerViewModel.Operando);
                Assert.Empty(h.Maquina.Controladores);
                // Stopping removes the controller and sends exactly one AlterarStatusControlador,
                // with Status false.
                Assert.False(Assert.Single(h.Maquina.Recebidas.OfType<AlterarStatusControlador>()).Status);

                // The queued No answers the exit question, so the first BtnSair leaves the root
                // open.
                h.Dialogos.Responder(MessageDialogResult.No);
                await root.BtnSair.Executar();
                Assert.False(root.Concluido.IsCompleted);
                // After the second press the push started in AbrirRoot completes, and the
                // navigation stack ends empty.
                await root.BtnSair.Executar();
                await execucao;
                Assert.Empty(h.Navegacao.Modelos);
            }, iniciar: false);
        }

        /// <summary>
        /// Checks what the sprayer loads for a PonteH guidance session, and that only repository
        /// changes for its own device make it reload.
        /// </summary>
        [Fact]
        public void SprayerCarregaOTrabalhoEOsRegistrosERecarregaSoQuandoMudaOSeuDispositivo()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                var sprayer = h.Obter<SprayerViewModel>();
                Assert.Equal("Talhao 1", sprayer.TrabalhoSelecionado.Nome);
                // The field outline is a single polygon shape holding a single polygon; its first
                // vertex is compared after rounding to 6 decimals.
                var contorno = Assert.Single(((PolygonShape)Assert.Single(sprayer.ContornoDoTalhao.Shapes)).Polygons);
                Assert.Equal((-22.0, -47.0), (Math.Round(contorno.Vertices[0].Latitude, 6), Math.Round(contorno.Vertices[0].Longitude, 6)));
                Assert.NotNull(sprayer.DispositivoAplicando);
                Assert.Equal(2000f, sprayer.DispositivoControlando.Parametros.CapacidadeDoTanqueEmLitros);
                // The stored record gives a 6 m application width and a GPS offset of -6.
                Assert.Equal((6.0, -6.0), ((double)sprayer.LarguraDeAplicacao.Value, (double)sprayer.DeslocamentoXGps.Value));
                Assert.Contains(h.Maquina.Recebidas.OfType<AlterarSensorPosicaoPrecisoFligthGear>(), m => m.Ativo);

                var bus = h.Obter<Bus>();
                // The machine's stored record is edited in place. The sprayer keeps showing 2000
                // until a repository change notifies it.
                var registro = h.Maquina.Registro<DispositivoControlando<ParametroTipoAplicacaoPulverizacao>>(sprayer.DispositivoControlando.Identidade);
                registro.Parametros.CapacidadeDoTanqueEmLitros = 3000;
                // Same identity copied with device 2 and default parameters, so this change
                // belongs to another device.
                var deOutro = new DispositivoControlando<ParametroTipoAplicacaoPulverizacao>(
                    registro.Identidade with { IdentidadeDispositivo = new IdentidadeDispositivo(2) }, new ParametroTipoAplicacaoPulverizacao(), registro.Secoes);
                await RepositorioDispositivoControlandoPulverizacao.Alterar(bus, Hospedeiro.Dispositivo, deOutro);
                // The short delay gives any wrong reload time to happen before the capacity is
                // checked again.
                await Task.Delay(50);
                Assert.Equal(2000f, sprayer.DispositivoControlando.Parametros.CapacidadeDoTanqueEmLitros);
                // Saving the record for the sprayer's own device makes it reload and pick up the
                // 3000 L capacity.
                await RepositorioDispositivoControlandoPulverizacao.Alterar(bus, Hospedeiro.Dispositivo, registro);
                await Cenario.AteQue(() => sprayer.DispositivoControlando.Parametros.CapacidadeDoTanqueEmLitros == 3000, "a recarga do registro");

                var aplicativo = sprayer.DispositivoAplicativo;
                // Saving the unchanged stored application record is enough to make the sprayer
                // replace its DispositivoAplicativo.
                await RepositorioDispositivoAplicativoSprayer.Alterar(bus, Hospedeiro.Dispositivo, h.Maquina.Registro<DispositivoAplicativo<ParametrosAplicativoSprayer>>(aplicativo.Identidade));
                await Cenario.AteQue(() => sprayer.DispositivoAplicativo != aplicativo, "a recarga do aplicativo");
            });
        }

        /// <summary>
        /// Covers a missing job, a missing controlling record that can be created, and records that
        /// cannot be obtained.
        /// </summary>
        [Fact]
        public void SprayerSemTrabalhoOuSemRegistroCriaOControlandoOuAvisaESegue()
        {
            var aplicativo = new IdentidadeDispositivoAplicativo(Hospedeiro.Dispositivo, FabricaIdentidadeAplicativo.Sprayer);
            // Controlling identity for the PonteH without FB controller type, used below to remove
            // its stored record.
            var controlando = new IdentidadeDispositivoControlando(Hospedeiro.Dispositivo,
                new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)IdentidadeTipoControladorPulverizacao.ControladorPulverizacaoPonteHSemFB));
            // Each call runs a separate Cenario.Executar. It prepares the machine before the root
            // opens, then checks the sprayer the root loaded.
            void Abrir(Action<Hospedeiro> preparar, Action<Hospedeiro, SprayerViewModel> verificar) =>
                Cenario.Executar(TipoControladorSessao.IsoBus, TipoVeiculoSessao.Nenhum, async h =>
                {
                    preparar(h);
                    var (root, _) = await AbrirRoot(h);
                    verificar(h, root.SprayerViewModel);
                }, iniciar: false);

            // A session whose job the machine does not have: no field outline, the records still load.
            Abrir(h => h.Maquina.AbrirSessao(new SessaoDoDispositivo(Hospedeiro.Dispositivo, new IdentidadeTrabalho(99), TipoControladorSessao.IsoBus, TipoVeiculoSessao.Nenhum)),
                (h, sprayer) =>
                {
                    // Job 99 is not stored, so no job is selected and the outline keeps its single
                    // shape with no polygons.
                    Assert.Null(sprayer.TrabalhoSelecionado);
                    Assert.Empty(((PolygonShape)Assert.Single(sprayer.ContornoDoTalhao.Shapes)).Polygons);
                    Assert.Equal(2000f, sprayer.DispositivoControlando.Parametros.CapacidadeDoTanqueEmLitros);
                });

            // A configuration whose controller type has no stored record yet: it is created with one 1 m section.
            Abrir(h => h.Maquina.GuardarRegistro(aplicativo, new DispositivoAplicativo<ParametrosAplicativoSprayer>(aplicativo,
                    new ConfiguracaoAplicativo((byte)IdentidadeConfiguracaoAplicativoSprayer.ConfiguracaoSprayerPadraoComTelemetriaContinuaSemSecoes), new ParametrosAplicativoSprayer())),
                (h, sprayer) =>
                {
                    // The configuration without sections leads to the PonteH without FB, without
                    // sections, with TA controller type.
                    Assert.Equal((byte)IdentidadeTipoControladorPulverizacao.ControladorPulverizacaoPonteHSemFBSemSecoesComTA, sprayer.DispositivoControlando.Identidade.IdentidadeTipoControlador.Valor);
                    Assert.Equal(1.0, (double)sprayer.LarguraDeAplicacao.Value);
                    Assert.Empty(h.Dialogos.Exibidos);
                });

            // Records the machine lost and cannot create: the error is shown and the rest goes on.
            Abrir(h => h.Maquina.GuardarRegistro(controlando, null), (h, sprayer) =>
            {
                // The title carries the repository error name, and the applying device still loads
                // although the controlling one is null.
                Assert.Equal("Erro ao obter dispositivo controlando: ItemNaoEncontrado", Assert.Single(h.Dialogos.Exibidos).Titulo);
                Assert.Null(sprayer.DispositivoControlando);
                Assert.NotNull(sprayer.DispositivoAplicando);
            });
            Abrir(h => h.Maquina.GuardarRegistro(aplicativo, null), (h, sprayer) =>
            {
                // Only the title prefix is checked here.
                Assert.StartsWith("Erro ao obter dispositivo", Assert.Single(h.Dialogos.Exibidos).Titulo);
                Assert.Null(sprayer.DispositivoControlando);
                Assert.NotNull(sprayer.DispositivoAplicando);
            });
        }

        /// <summary>
        /// Asks the sprayer to start its simulation after the machine lost the controlling record.
        /// </summary>
        [Fact]
        public void SimulacaoRecusadaPelaMaquinaMostraOErroENaoOpera()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                // Both controllers must exist before the record is removed, so the refusal comes
                // from the start request.
                await Cenario.AteQue(() => h.Maquina.Controladores.Count == 2, "os dois controladores");
                var sprayer = h.Obter<SprayerViewModel>();
                // The device lost its controlling record: the machine cannot start its controller.
                h.Maquina.GuardarRegistro(sprayer.DispositivoControlando.Identidade, null);
                await sprayer.InicarPararSimulacao();
                var erro = Assert.Single(h.Dialogos.Exibidos);
                // The error code goes in the title and the action in the text, at the Error level.
                Assert.Equal(("DispositivoNaoEncontrado", "Erro Inicializar", EventLevel.Error), (erro.Titulo, erro.Texto, erro.Nivel));
                Assert.False(sprayer.Operando);
            });
        }

        /// <summary>
        /// Tests the saved line pages opened from the PonteH selector: listing, deleting from the
        /// page, choosing a line and closing.
        /// </summary>
        [Fact]
        public void PaginasDeLinhasGuardadasListamOcultamEscolhemEFecham()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                var seletor = h.Topo<SeletorPulverizacaoPonteHVeiculoGuia>();
                var veiculo = seletor.ModeloAplicacaoControladorVeiculoGuia;
                // One position reading is fed at the origin, so the points and the curve have a
                // position to record.
                await h.Maquina.LerSensorPosicao(Hospedeiro.Dispositivo, new Position2D(0, 0), 8, 0, 12, 1);
                // Line type, point A, point B, then free curve and record, so one straight line
                // and one curve are saved.
                foreach (var botao in new[] { seletor.BotaoRetaAB, seletor.BotaoPontoA, seletor.BotaoPontoB, seletor.BotaoCurvaLivre, seletor.BotaoGravarCurvaLivre })
                    await botao.Executar();
                // Saved lines share one counter across types: the line is 1 and the curve is 2.
                Assert.Equal(new[] { "Reta AB 1", "Curva Livre 2" }, veiculo.LinhasAbGuardadas);

                // The page command is not awaited, because it ends only when the page closes.
                var execucao = seletor.BotaoGerenciarABReta.Executar();
                await Cenario.AteQue(() => h.Topo<PaginaListaDeLinhasRetaPopUpViewModel>() != null, "a pagina de retas");
                var retas = h.Topo<PaginaListaDeLinhasRetaPopUpViewModel>();
                Assert.Equal(new[] { "Reta AB 1" }, retas.TipoDeLinhaReta);
                retas.ApagarLinhaRetaSelecionadaGerenciarAb("Reta AB 1");
                Assert.Empty(retas.TipoDeLinhaReta);
                // Deleting a line only removes it from the page; the vehicle still keeps both
                // saved lines.
                Assert.Equal(2, veiculo.LinhasAbGuardadas.Count);
                // Choosing a line closes the page, and the line becomes both the selected and the
                // painted one.
                retas.LinhaSelecionadaPopUp("Reta AB 1");
                await execucao;
                Assert.Equal(("Reta AB 1", "Reta AB 1"), (veiculo.LinhaAbGuardadaSelecionada, veiculo.LinhaAbPintada));
                Assert.Same(seletor, h.Navegacao.ModeloAtual);

                execucao = seletor.BotaoGerenciarABCurva.Executar();
                await Cenario.AteQue(() => h.Topo<PaginaListaDeLinhasCurvaPopUpViewModel>() != null, "a pagina de curvas");
                var curvas = h.Topo<PaginaListaDeLinhasCurvaPopUpViewModel>();
                // A curve recorded while the page is open appears in its list as "Curva Livre 3".
                await seletor.BotaoGravarCurvaLivre.Executar();
                Assert.Equal(new[] { "Curva Livre 2", "Curva Livre 3" }, curvas.TipoDeLinhaCurva);
                // A null argument leaves the page open; any text, such as "fechar", closes it.
                curvas.FecharPopUpGerenciarAB(null);
                Assert.Same(curvas, h.Navegacao.ModeloAtual);
                curvas.FecharPopUpGerenciarAB("fechar");
                await execucao;
                Assert.Same(seletor, h.Navegacao.ModeloAtual);
            });
        }

        /// <summary>
        /// Collects the clock text on each property change.
        /// </summary>
        [Fact]
        public void RelogioDoContainerAtualizaOTextoComADataEHoraAtuais()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                var relogio = h.Obter<ServicoRelogio>();
                var textos = new HashSet<string>();
                relogio.PropertyChanged += (_, e) => textos.Add(relogio.DataAtual);
                // Two distinct texts prove the clock ticked at least once.
                await Cenario.AteQue(() => textos.Count >= 2, "duas horas diferentes no relogio");
                // The text must parse in the current culture to a time within the last 3 seconds.
                Assert.InRange(DateTime.Parse(relogio.DataAtual, CultureInfo.CurrentCulture), DateTime.Now.AddSeconds(-3), DateTime.Now);
            }, iniciar: false);
        }
    }
}
