/*
 * Drives the sprayer's configuration screens end to end through Cenario.Executar, which runs each
 * body against a Hospedeiro for a given controller kind and vehicle and can replace registrations
 * through ajustar. Each test takes the configuration hub from the selector on top of the
 * navigation and executes its commands. It answers the warning dialogs that h.Aviso hands back,
 * then checks the navigation stack, the messages in Maquina.Recebidas and the records the machine
 * holds. The private helpers share one pattern: start a command without awaiting it, wait for the
 * screen or dialog it pushes, act on that, and only then await the command's task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Traducao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Acionamento;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoIsoBus;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPonteH;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoTransistor;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Teste;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Exemplo;
using Solribex.Framework.Infraestrutura.Native;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloVeiculo.Aplicativos;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.Controladores;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloBasico.SensoresPosicao.Dados;
using Solribex.Maquina.Embarcado.Componentes.Mensagens.ModuloSimulado.ModuloBasico;
using Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Maquina.Mensagens.Registros;
using Solribex.Presentation.View;
using Xunit;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Testes
{
    public class ConfiguracaoTestes
    {
        /// <summary>
        /// Record key of the sprayer controller on the host device, of type
        /// ControladorPulverizacaoPonteHSemFB; Capacidade reads its stored tank capacity and
        /// Alteracoes keeps only change messages whose key equals it.
        /// </summary>
        private static readonly IdentidadeDispositivoControlando Pulverizacao = new IdentidadeDispositivoControlando(Hospedeiro.Dispositivo,
            new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)IdentidadeTipoControladorPulverizacao.ControladorPulverizacaoPonteHSemFB));
        /// <summary>
        /// Vehicle controller identity with kind byte 1; the GPS test expects a
        /// FinalizarControlador for it and then finds it among Maquina.Controladores again.
        /// </summary>
        private static readonly IdentidadeDispositivoControlando Veiculo = new IdentidadeDispositivoControlando(Hospedeiro.Dispositivo, new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Veiculo, 1));
        /// <summary>
        /// Key of the vehicle application record in which the GPS port, baud rate and antenna type
        /// are stored and read back.
        /// </summary>
        private static readonly IdentidadeDispositivoAplicativo AplicativoVeiculo = new IdentidadeDispositivoAplicativo(Hospedeiro.Dispositivo, FabricaIdentidadeAplicativo.Veiculo);

        /// <summary>
        /// Pairs each hub command property name with the screen type that command must push. No hub
        /// declares all of them, so the first test keeps only the names the hub's type has as
        /// properties, and one table serves the PonteH, Transistor and IsoBus hubs.
        /// </summary>
        private static readonly (string Comando, Type Tela)[] TelasDoHub =
        {
            ("ComandoBtnInerciaDoCorteDeSecao", typeof(InerciaDoCorteDasSecoesViewModel)),
            ("ComandoBtnEnderecoDaEletronica", typeof(EnderecoDaEletronicaViewModel)),
            ("ComandoBtnConfigurarSensorDePressao", typeof(ConfiguracaoSensorPressaoViewModel)),
            ("ComandoBtnControle", typeof(ConfiguracaoAvancadaDeControleViewModel)),
            ("ComandoBtnValvula", typeof(ConfiguracaoAvancadaDeValvulaViewModel)),
            ("ComandoBtnEndereco", typeof(ConfiguracaoDeEnderecoDoComandoViewModel)),
            ("ComandoBtnTesteDeCalibracao", typeof(TesteDeCalibracaoDoComandoInformacaoViewModel)),
            ("ComandoBtnPulsosDoFluxometro", typeof(PulsosFluxometroDoComandoViewModel)),
            ("ComandoBtnAcionamentoManual", typeof(AcionamentoManualDoComandoViewModel)),
            ("ComandoBtnConfigurarTanque", typeof(ConfigurarTanqueViewModel)),
            ("ComandoBtnInformacaoDoGps", typeof(InformacaoDoGpsViewModel)),
            ("ComandoBtnConfiguracaoDeInstalacao", typeof(ConfiguracaoDeInstalacaoViewModel)),
            ("ComandoBtnVelocidadeDeSimulacao", typeof(ConfigurarVelocidadeSimulacaoStartViewModel)),
            ("ComandoBtnInformacaoSistema", typeof(InformacaoDoSistemaViewModel)),
            ("ComandoConfigurarGpsSprayer", typeof(ConfiguracaoGpsSprayerViewModel))
        };

        /// <summary>
        /// For each controller kind, the selector's current content must be that kind's
        /// configuration hub. Every screen its commands open must give back the previous model on
        /// BtnVoltar, and afterwards the selector is on top again. The last assert ties the GPS
        /// command to the controller: PonteH and Transistor hubs declare
        /// ComandoConfigurarGpsSprayer, and the IsoBus hub must not.
        /// </summary>
        [Fact]
        public void CadaHubDeConfiguracaoAbreSuasTelasEOVoltarRetornaAoSeletor()
        {
            foreach (var (tipo, veiculo, hubEsperado) in new[]
            {
                (TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, typeof(ConteudoCentralConfiguracaoPonteHViewModel)),
                (TipoControladorSessao.Transistor, TipoVeiculoSessao.Guia, typeof(ConteudoCentralConfiguracaoTransistorViewModel)),
                (TipoControladorSessao.IsoBus, TipoVeiculoSessao.Nenhum, typeof(ConteudoCentralConfiguracaoIsoBusViewModel))
            })
                Cenario.Executar(tipo, veiculo, async h =>
                {
                    var seletor = h.Topo<ISeletorModeloApresentacaoSprayer>();
                    var hub = seletor.ConteudoAtual;
                    Assert.IsType(hubEsperado, hub);
                    // A command that this hub type lacks is skipped rather than failing here,
                    // which is why the presence of the GPS command is asserted on its own below.
                    foreach (var (comando, tela) in TelasDoHub.Where(t => hub.GetType().GetProperty(t.Comando) != null))
                        await AbrirEVoltar(h, Comando(hub, comando), tela);
                    Assert.Same(seletor, h.Navegacao.ModeloAtual);
                    Assert.Equal(tipo != TipoControladorSessao.IsoBus, hub.GetType().GetProperty("ComandoConfigurarGpsSprayer") != null);
                });
        }

        /// <summary>
        /// Each hub shows its own dialog kind for zeroing the pressure sensor and has its own stop
        /// option. Answering parar must raise no PropertyChanged, while answering seguir raises
        /// exactly one, for SprayerViewModel. For example, the Transistor hub stops on Cancelar and
        /// goes on with Ok, while the PonteH hub stops on Nao and goes on with Cancelar.
        /// </summary>
        [Fact]
        public void ZerarSensorDePressaoPerguntaComOAvisoDeCadaHubESoNotificaForaDaOpcaoDeParada()
        {
            foreach (var (tipo, veiculo, aviso, parar, seguir) in new[]
            {
                (TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, TipoAvisoSistema.DoisBotoesBranco, OpcoesAvisoSistema.Nao, OpcoesAvisoSistema.Cancelar),
                (TipoControladorSessao.Transistor, TipoVeiculoSessao.Guia, TipoAvisoSistema.Warning, OpcoesAvisoSistema.Cancelar, OpcoesAvisoSistema.Ok),
                (TipoControladorSessao.IsoBus, TipoVeiculoSessao.Nenhum, TipoAvisoSistema.Pergunta, OpcoesAvisoSistema.Cancelar, OpcoesAvisoSistema.Confirmar)
            })
                Cenario.Executar(tipo, veiculo, async h =>
                {
                    var hub = (INotifyPropertyChanged)h.Topo<ISeletorModeloApresentacaoSprayer>().ConteudoAtual;
                    var notificadas = new List<string>();
                    // Subscribed before the first answer, so a notification raised by the stop
                    // option would be caught by the Assert.Empty that follows.
                    hub.PropertyChanged += (_, e) => notificadas.Add(e.PropertyName);
                    await Responder(h, Comando(hub, "ComandoBtnAvisoZerarSensorDePressao"), aviso, parar);
                    Assert.Empty(notificadas);
                    await Responder(h, Comando(hub, "ComandoBtnAvisoZerarSensorDePressao"), aviso, seguir);
                    Assert.Equal(new[] { "SprayerViewModel" }, notificadas);
                });
        }

        /// <summary>
        /// Walks the calibration test from its info screen: the four menu screens open and close,
        /// then the test screen moves from Parado to Estabilizando to ColetaLiberada to
        /// CalcularPulsos as the switch-on prompt is answered and the button is pressed again.
        /// Confirming the pulse calculation gives back the test screen, and closing the test and
        /// the info screen gives back the selector.
        /// </summary>
        [Fact]
        public void TesteDeCalibracaoAbreComASessaoSeusMenusEASequenciaLigarColetarCalcular()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                var seletor = h.Topo<ISeletorModeloApresentacaoSprayer>();
                var hub = (ConteudoCentralConfiguracaoPonteHViewModel)seletor.ConteudoAtual;
                var (info, execucaoInfo) = await Cenario.Abrir<TesteDeCalibracaoDoComandoInformacaoViewModel>(h, hub.ComandoBtnTesteDeCalibracao);
                // The info screen's Iniciado task is awaited before its menu commands are used.
                await info.Iniciado;
                foreach (var (comando, tela) in new (ICommand, Type)[]
                {
                    (info.BtnPulsosDoFluxometro, typeof(PulsosFluxometroDoComandoViewModel)), (info.BtnDoseTeorica, typeof(DoseTeoricaViewModel)),
                    (info.BtnLarguraDasSecoes, typeof(LarguraDasSecoesViewModel)), (info.BtnVelocidadeDeSimulacao, typeof(ConfigurarVelocidadeSimulacaoStartViewModel))
                })
                    await AbrirEVoltar(h, comando, tela);

                var (teste, execucaoTeste) = await Cenario.Abrir<TesteDeCalibracaoDoComandoViewModel>(h, info.BtnTesteDeCalibracao);
                // Cancelar on the switch-on prompt must leave the test Parado; only the Ligar
                // answer starts stabilising.
                await Ligar(h, teste, OpcoesAvisoSistema.Cancelar);
                Assert.Equal(EstadosDoTesteDeCalibracao.Parado, teste.Estado);
                await Ligar(h, teste, OpcoesAvisoSistema.Ligar);
                Assert.Equal(EstadosDoTesteDeCalibracao.Estabilizando, teste.Estado);
                // The state is polled until ColetaLiberada; the calculate button stays disabled
                // until the next press moves the state to CalcularPulsos.
                await Cenario.AteQue(() => teste.Estado == EstadosDoTesteDeCalibracao.ColetaLiberada, "a coleta liberada");
                Assert.False(teste.BtnCalcularPulsosHabilitado);
                await teste.BtnAvisoLigarPulverizacao.Executar();
                Assert.Equal(EstadosDoTesteDeCalibracao.CalcularPulsos, teste.Estado);
                Assert.True(teste.BtnCalcularPulsosHabilitado);

                // Confirming the calculation screen must pop it and leave the test screen on top,
                // checked by identity after its command task ends.
                var (calcular, execucaoCalcular) = await Cenario.Abrir<CalcularPulsosFluxometroComandoViewModel>(h, teste.BtnCalcularPulsos);
                await calcular.BtnConfirmar.Executar();
                await execucaoCalcular;
                Assert.Same(teste, h.Navegacao.ModeloAtual);

                // A press while it stabilises is an error, and the delay that follows keeps it.
                await Ligar(h, teste, OpcoesAvisoSistema.Ligar);
                Assert.False(teste.BtnCalcularPulsosHabilitado);
                await teste.BtnAvisoLigarPulverizacao.Executar();
                Assert.Equal(EstadosDoTesteDeCalibracao.Erro, teste.Estado);
                await Task.Delay(3300);
                Assert.Equal(EstadosDoTesteDeCalibracao.Erro, teste.Estado);

                // Leaving the test with BtnVoltar and then confirming the info screen each let
                // their pending command task finish, and the selector ends on top.
                await teste.BtnVoltar.Executar();
                await execucaoTeste;
                await info.BtnConfirmar.Executar();
                await execucaoInfo;
                Assert.Same(seletor, h.Navegacao.ModeloAtual);
            });
        }

        /// <summary>
        /// Editing the loaded tank capacity and leaving with BtnVoltar must send no change message
        /// and keep the stored 2000. Confirming the tank screen, the inertia screen and, inside the
        /// installation screen, the guidance screen each add one AlterarRegistroDispositivo for the
        /// sprayer key, for running totals of 1, 2 and 3. After that the stored capacity is the
        /// edited 2500.
        /// </summary>
        [Fact]
        public void TanqueGuiaEInerciaConfirmamAlterandoORegistroDoControladorEFecham()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                var hub = (ConteudoCentralConfiguracaoPonteHViewModel)h.Topo<ISeletorModeloApresentacaoSprayer>().ConteudoAtual;
                var (tanque, execucao) = await Cenario.Abrir<ConfigurarTanqueViewModel>(h, hub.ComandoBtnConfigurarTanque);
                // A bound view edits the controller's loaded parameters; the machine's record changes only on a save.
                tanque.ConfiguracaoSprayer.ModeloAplicacaoControladorPulverizacao.Parametros.CapacidadeDoTanqueEmLitros = 2500;
                await tanque.BtnVoltar.Executar();
                await execucao;
                // Checked right after the back command: no change message for the sprayer key has
                // arrived, and the record still holds 2000.
                Assert.Empty(Alteracoes(h));
                Assert.Equal(2000f, Capacidade(h));

                // The last argument is the running total of change messages expected so far, not
                // the number this one screen adds, because Alteracoes counts all of them.
                await Confirmar<ConfigurarTanqueViewModel>(h, hub.ComandoBtnConfigurarTanque, 1);
                await Confirmar<InerciaDoCorteDasSecoesViewModel>(h, hub.ComandoBtnInerciaDoCorteDeSecao, 2);
                var (instalacao, execucaoInstalacao) = await Cenario.Abrir<ConfiguracaoDeInstalacaoViewModel>(h, hub.ComandoBtnConfiguracaoDeInstalacao);
                await Confirmar<ConfigurarGuiaDeNavegacaoViewModel>(h, instalacao.BtnConfigurarGuiaDeNavegacao, 3);
                await instalacao.BtnVoltar.Executar();
                await execucaoInstalacao;
                Assert.Equal(2500f, Capacidade(h));
            });
        }

        /// <summary>
        /// With a guidance vehicle and one detected port, confirming a new choice must send two
        /// AlterarSensorPosicaoPrecisoSerial messages: COM1/9600/Gps3 switched off, then
        /// ttyUSB7/115200/Gps4 switched on. It must also store the choice in the vehicle record,
        /// switch the machine's position source, and finalize the vehicle controller and have it
        /// registered again, all with no dialog shown. The ajustar argument swaps in Portas so that
        /// ttyUSB7 is the only port found.
        /// </summary>
        [Fact]
        public void GpsDoSprayerFechaAPortaAntigaGuardaAEscolhaReiniciaOVeiculoEAbreANovaPorta()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                var seletor = h.Topo<ISeletorModeloApresentacaoSprayer>();
                // Waits for both controllers, so the vehicle controller exists before its
                // finalization and return are checked.
                await Cenario.AteQue(() => h.Maquina.Controladores.Count == 2, "os dois controladores");
                var (gps, execucao) = await AbrirGpsGuardadoEmCom1(h, seletor);
                // The detected ports are polled because they may appear after Iniciado; the Portas
                // factory reports only ttyUSB7.
                await Cenario.AteQue(() => gps.PortasSeriaisDetectadas.Count > 0, "as portas detectadas");
                Assert.Equal(new[] { "ttyUSB7" }, gps.PortasSeriaisDetectadas);

                gps.ParametroNomeDaPortaSerial = "ttyUSB7";
                gps.BaundrateSelecionado = 115200;
                gps.TipoAntenaSelecionado = TipoSensorPosicao.Gps4;
                await gps.BtnConfirmar.Executar();
                await execucao;

                Assert.Same(seletor, h.Navegacao.ModeloAtual);
                // Assert.Equal compares sequences element by element, so switching off the old
                // port must come before switching on the new one.
                Assert.Equal(new[] { (false, "COM1", 9600u, TipoSensorPosicao.Gps3), (true, "ttyUSB7", 115200u, TipoSensorPosicao.Gps4) },
                    h.Maquina.Recebidas.OfType<AlterarSensorPosicaoPrecisoSerial>().Select(m => (m.Ativo, m.Porta, m.Baudrate, m.TipoSensor)));
                var guardado = h.Maquina.Registro<DispositivoAplicativo<ParametrosAplicativoVeiculo>>(AplicativoVeiculo).Parametros;
                Assert.Equal(("ttyUSB7", (uint?)115200, (TipoSensorPosicao?)TipoSensorPosicao.Gps4), (guardado.Porta, guardado.Baudrate, guardado.TipoAntena));
                Assert.Equal("Serial ttyUSB7 115200 Gps4", h.Maquina.FonteSensorPosicao);
                // Together with the next assert, the vehicle controller must be finalized and then
                // be back in Controladores under the same identity.
                Assert.Contains(h.Maquina.Recebidas, m => m is FinalizarControlador f && f.IdentidadeControlando == Veiculo);
                Assert.True(h.Maquina.Controladores.ContainsKey(Veiculo));
                Assert.Empty(h.Dialogos.Exibidos);
            }, ajustar: s => s.AddSingleton<SerialPortFactory>(new Portas("ttyUSB7")));

            // Without a guidance vehicle the screen opens on the session's device; with no vehicle controller, confirming changes nothing.
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Nenhum, async h =>
            {
                var seletor = h.Topo<ISeletorModeloApresentacaoSprayer>();
                var (gps, execucao) = await AbrirGpsGuardadoEmCom1(h, seletor);
                gps.ParametroNomeDaPortaSerial = "ttyUSB7";
                await gps.BtnConfirmar.Executar();
                await execucao;
                Assert.Same(seletor, h.Navegacao.ModeloAtual);
                // Without a vehicle controller no serial message is sent, and the stored port
                // stays COM1 even though ttyUSB7 was chosen on the screen.
                Assert.Empty(h.Maquina.Recebidas.OfType<AlterarSensorPosicaoPrecisoSerial>());
                Assert.Equal("COM1", h.Maquina.Registro<DispositivoAplicativo<ParametrosAplicativoVeiculo>>(AplicativoVeiculo).Parametros.Porta);
            }, ajustar: s => s.AddSingleton<SerialPortFactory>(new Portas("ttyUSB7")));
        }

        /// <summary>
        /// A factory that reports no ports, Portas built with no names, makes the screen show a
        /// single Warning dialog. It then offers a fixed list of five port names and preselects
        /// /dev/cu.usbserial-1410, 115200 and Gps2. Confirming stores exactly those values and
        /// makes them the machine's serial position source.
        /// </summary>
        [Fact]
        public void GpsSemPortaDetectadaAvisaOfereceAsPortasPadraoEUsaOsValoresPadraoAoConfirmar()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                var hub = (ConteudoCentralConfiguracaoPonteHViewModel)h.Topo<ISeletorModeloApresentacaoSprayer>().ConteudoAtual;
                await Cenario.AteQue(() => h.Maquina.Controladores.Count == 2, "os dois controladores");
                var (gps, execucao) = await Cenario.Abrir<ConfiguracaoGpsSprayerViewModel>(h, hub.ComandoConfigurarGpsSprayer);
                await gps.Iniciado;
                await Cenario.AteQue(() => gps.PortasSeriaisDetectadas.Count > 0, "as portas padrao");
                Assert.Equal(new[] { "/dev/cu.usbserial-14410", "COM1", "COM2", "dev/ttyHSL0", "dev/ttyHSL1" }, gps.PortasSeriaisDetectadas);
                Assert.Equal(EventLevel.Warning, Assert.Single(h.Dialogos.Exibidos).Nivel);
                Assert.Equal(("/dev/cu.usbserial-1410", 115200u, TipoSensorPosicao.Gps2), (gps.ParametroNomeDaPortaSerial, gps.BaundrateSelecionado, gps.TipoAntenaSelecionado));

                await gps.BtnConfirmar.Executar();
                await execucao;
                var guardado = h.Maquina.Registro<DispositivoAplicativo<ParametrosAplicativoVeiculo>>(AplicativoVeiculo).Parametros;
                Assert.Equal(("/dev/cu.usbserial-1410", (uint?)115200, (TipoSensorPosicao?)TipoSensorPosicao.Gps2), (guardado.Porta, guardado.Baudrate, guardado.TipoAntena));
                Assert.Equal("Serial /dev/cu.usbserial-1410 115200 Gps2", h.Maquina.FonteSensorPosicao);
            }, ajustar: s => s.AddSingleton<SerialPortFactory>(new Portas()));
        }

        /// <summary>Stores COM1/9600/Gps3 as the device's GPS choice, opens the PonteH hub's GPS screen and checks that it shows that choice.</summary>
        private static async Task<(ConfiguracaoGpsSprayerViewModel, Task)> AbrirGpsGuardadoEmCom1(Hospedeiro h, ISeletorModeloApresentacaoSprayer seletor)
        {
            // The choice is stored before the screen opens, so the assert below shows that the
            // screen starts from the stored record rather than from its own values.
            h.Maquina.GuardarRegistro(AplicativoVeiculo, new DispositivoAplicativo<ParametrosAplicativoVeiculo>(AplicativoVeiculo, new ConfiguracaoAplicativo(0),
                new ParametrosAplicativoVeiculo { Porta = "COM1", Baudrate = 9600, TipoAntena = TipoSensorPosicao.Gps3 }));
            // The cast expects the PonteH hub, and both callers run PonteH sessions.
            var (gps, execucao) = await Cenario.Abrir<ConfiguracaoGpsSprayerViewModel>(h, ((ConteudoCentralConfiguracaoPonteHViewModel)seletor.ConteudoAtual).ComandoConfigurarGpsSprayer);
            await gps.Iniciado;
            Assert.Equal(("COM1", 9600u, TipoSensorPosicao.Gps3), (gps.ParametroNomeDaPortaSerial, gps.BaundrateSelecionado, gps.TipoAntenaSelecionado));
            return (gps, execucao);
        }

        /// <summary>
        /// Registered through ajustar in place of the SerialPortFactory, so GetPortNames returns
        /// exactly the names given, or an empty array when it is built with none.
        /// </summary>
        private sealed class Portas : SerialPortFactory
        {
            private readonly string[] nomes;

            public Portas(params string[] nomes) => this.nomes = nomes;

            public override string[] GetPortNames() => nomes;
        }

        /// <summary>
        /// Reads a command property by name through reflection. For a name the model's type lacks,
        /// GetProperty returns null and the call throws NullReferenceException, so callers pass
        /// only names the model declares.
        /// </summary>
        private static ICommand Comando(object modelo, string nome) => (ICommand)modelo.GetType().GetProperty(nome).GetValue(modelo);

        /// <summary>
        /// Tank capacity from the machine's stored sprayer controller record, which is what was
        /// saved, not what a screen has loaded and edited.
        /// </summary>
        private static float? Capacidade(Hospedeiro h)
            => h.Maquina.Registro<DispositivoControlando<ParametroTipoAplicacaoPulverizacao>>(Pulverizacao).Parametros.CapacidadeDoTanqueEmLitros;

        /// <summary>
        /// Every record change message received so far for the sprayer key, counted over the whole
        /// test.
        /// </summary>
        private static IEnumerable<AlterarRegistroDispositivo> Alteracoes(Hospedeiro h)
            => h.Maquina.Recebidas.OfType<AlterarRegistroDispositivo>().Where(m => Pulverizacao.Equals(m.Chave));

        /// <summary>Opens the screen that the command pushes and closes it with its back command.</summary>
        private static async Task AbrirEVoltar(Hospedeiro h, ICommand comando, Type tela)
        {
            // The model on top is captured before executing, so the return after BtnVoltar can be
            // checked by identity. The command's task is awaited only after the back command, when
            // the pushed screen has closed.
            var anterior = h.Navegacao.ModeloAtual;
            var execucao = comando.Executar();
            // Polls until the screen on top is of the expected type; the type's name describes
            // what is being waited for.
            await Cenario.AteQue(() => tela.IsInstanceOfType(h.Navegacao.ModeloAtual), tela.Name);
            await Comando(h.Navegacao.ModeloAtual, "BtnVoltar").Executar();
            await execucao;
            Assert.Same(anterior, h.Navegacao.ModeloAtual);
        }

        /// <summary>
        /// Opens screen T, presses its BtnConfirmar and waits until the running count of sprayer
        /// change messages reaches alteracoes. The screen must then be gone from the whole
        /// navigation stack, not just from the top.
        /// </summary>
        private static async Task Confirmar<T>(Hospedeiro h, ICommand comando, int alteracoes) where T : class
        {
            var (tela, execucao) = await Cenario.Abrir<T>(h, comando);
            await Comando(tela, "BtnConfirmar").Executar();
            await execucao;
            await Cenario.AteQue(() => Alteracoes(h).Count() == alteracoes, "a alteracao do registro");
            Assert.DoesNotContain(tela, h.Navegacao.Modelos);
        }

        /// <summary>Answers the zero-sensor question that the command pushes, after checking its kind and texts.</summary>
        private static async Task Responder(Hospedeiro h, ICommand comando, TipoAvisoSistema tipo, OpcoesAvisoSistema resposta)
        {
            // Kept as a task and not awaited here, because the command finishes only after the
            // dialog it pushes has been answered.
            var execucao = comando.Executar();
            var aviso = await h.Aviso();
            Assert.Equal((tipo, ListaTextos.AvisoZerarSensorPressaoPopUpTitulo, ListaTextos.AvisoZerarSensorPressaoPopUpLinha1),
                (aviso.Entrada.Tipo, aviso.Entrada.Titulo, aviso.Entrada.Linha1));
            await aviso.SelecionarOpcao(resposta);
            await execucao;
        }

        /// <summary>
        /// Presses the switch-on button and answers its PromptLigarFechar dialog with resposta.
        /// Only the kind and title are checked, while Responder also checks the first text line.
        /// </summary>
        private static async Task Ligar(Hospedeiro h, TesteDeCalibracaoDoComandoViewModel teste, OpcoesAvisoSistema resposta)
        {
            var execucao = teste.BtnAvisoLigarPulverizacao.Executar();
            var aviso = await h.Aviso();
            Assert.Equal((TipoAvisoSistema.PromptLigarFechar, ListaTextos.AvisoTesteDeCalibracaoComandoPopUpTitulo), (aviso.Entrada.Tipo, aviso.Entrada.Titulo));
            await aviso.SelecionarOpcao(resposta);
            await execucao;
        }
    }
}
