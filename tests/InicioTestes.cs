/*
 * Checks how the sprayer module starts for a session: which selector sits above the main model,
 * what content it shows first, and whether the position source and controllers start.
 * Cenario.Executar is given the controller kind and vehicle of the session. The last test passes
 * iniciar: false, so it can change the simulated machine before calling h.Iniciar itself.
 */
using System.Linq;
using System.Threading.Tasks;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPonteH;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoTransistor;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Presentation.View;
using Xunit;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Testes
{
    public class InicioTestes
    {
        /// <summary>
        /// A PonteH session with a guidance vehicle must put the PonteH guidance selector directly
        /// above the main model and open it on configuration. It must use the file position source
        /// "Arquivo" and end with two controllers, with the vehicle controller set on the selector,
        /// and show no dialog.
        /// </summary>
        [Fact]
        public void SessaoComVeiculoGuiaAbreOSeletorPonteHNaConfiguracaoEReiniciaOsControladores()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                var seletor = h.Topo<SeletorPulverizacaoPonteHVeiculoGuia>();
                Assert.NotNull(seletor);
                Assert.Equal(new object[] { h.Principal, seletor }, h.Navegacao.Modelos);
                Assert.IsType<ConteudoCentralConfiguracaoPonteHViewModel>(seletor.ConteudoAtual);
                Assert.Equal("Arquivo", h.Maquina.FonteSensorPosicao);
                await Cenario.AteQue(() => h.Maquina.Controladores.Count == 2, "os dois controladores");
                Assert.NotNull(seletor.ModeloAplicacaoControladorVeiculoGuia.Controlador);
                Assert.Empty(h.Dialogos.Exibidos);
            });
        }

        /// <summary>The no-vehicle Transistor selector is the only one whose constructor opens the operation panel.</summary>
        [Fact]
        public void SessaoSemVeiculoAbreOSeletorTransistorNaOperacao()
        {
            Cenario.Executar(TipoControladorSessao.Transistor, TipoVeiculoSessao.Nenhum, h =>
            {
                var seletor = h.Topo<SeletorPulverizacaoTransistor>();
                Assert.NotNull(seletor);
                Assert.IsType<ConteudoCentralOperacaoTransistorViewModel>(seletor.ConteudoAtual);
                // The selector must also be what the main model reports as its opened model.
                Assert.Same(seletor, h.Principal.ModeloAberto);
                return Task.CompletedTask;
            });
        }

        [Fact]
        public void SimuladorRecusadoMostraOErroENaoIniciaOsControladores()
        {
            Cenario.Executar(TipoControladorSessao.PonteH, TipoVeiculoSessao.Guia, async h =>
            {
                // Set before starting, so the position simulator is refused; the error must be the
                // only dialog shown.
                h.Maquina.SimuladorDeArquivoDisponivel = false;
                await h.Iniciar();
                var erro = Assert.Single(h.Dialogos.Exibidos);
                Assert.Equal("Erro ao iniciar Simulador de Sensor de Posicao", erro.Titulo);
                Assert.Equal(EventLevel.Error, erro.Nivel);
                // A short wait gives any controller start a chance to happen before the assert
                // that none did.
                await Task.Delay(100);
                Assert.Empty(h.Maquina.Controladores);
            }, iniciar: false);
        }
    }
}
