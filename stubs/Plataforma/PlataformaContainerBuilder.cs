// Stand-in for the host platform's own registrations: the services, the login module's warning
// screen, the machine's controller models and screens, and the machine stand-in, registered
// into the same container as the sprayer module's registrations.
using System;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using Solribex.Aplicacao.Login.Aplicacao.Configuracao;
using Solribex.Aplicacao.Login.Apresentacao.AvisoSistema;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Framework.Infraestrutura.DependencyInversion;
using Solribex.Framework.Infraestrutura.Native;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloPulverizacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Maquina.Simulacao;
using Solribex.Presentation.View;
using Solribex.Presentation.View.IO;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Plataforma
{
    public sealed class PlataformaContainerBuilder : ContainerBuilder
    {
        private readonly SynchronizationContext contextoPrincipal;
        private readonly string pastaPreferencias;

        /// <param name="contextoPrincipal">The main (UI) thread's context.</param>
        /// <param name="pastaPreferencias">The folder where the device preferences are kept.</param>
        public PlataformaContainerBuilder(SynchronizationContext contextoPrincipal, string pastaPreferencias)
        {
            this.contextoPrincipal = contextoPrincipal;
            this.pastaPreferencias = pastaPreferencias;
        }

        public override void Registrar(IServiceCollection servicos)
        {
            servicos.AddSingleton<Bus>();
            servicos.AddSingleton<Solribex.Domain.Application.Messaging.Bus>(sp => sp.GetRequiredService<Bus>());
            servicos.AddSingleton<MessageDialog>();
            servicos.AddSingleton<NavigationController>();
            servicos.AddSingleton(contextoPrincipal);
            servicos.AddSingleton(new PreferencesStorage<ConfiguracoesDispositivo>(pastaPreferencias));
            servicos.AddSingleton<SerialPortFactory>();
            servicos.AddTransient(typeof(Factory<>));
            servicos.AddTransient(typeof(PresenterBase<,,>));
            servicos.AddTransient<AvisoSistemaPresenter>();
            servicos.AddSingleton<MaquinaSimulada>();
            servicos.AddSingleton<MonitorDispositivos>();

            servicos.AddSingleton<ModeloAplicacaoControladorPulverizacaoPonteH>();
            servicos.AddSingleton<ModeloAplicacaoControladorPulverizacaoTransistor>();
            servicos.AddSingleton<ModeloAplicacaoControladorPulverizacaoIsoBus>();
            servicos.AddSingleton<ModeloAplicacaoControladorPulverizacaoNenhum>();
            servicos.AddSingleton<ModeloAplicacaoControladorVeiculoGuia>();
            servicos.AddSingleton<ModeloAplicacaoControladorVeiculoNenhum>();

            servicos.AddSingleton<PulverizacaoPonteHVeiculoNenhum>();
            servicos.AddSingleton<PulverizacaoPonteHVeiculoGuia>();
            servicos.AddSingleton<PulverizacaoIsoBusVeiculoNenhum>();
            servicos.AddSingleton<PulverizacaoIsoBusVeiculoGuia>();
            servicos.AddSingleton<PulverizacaoTransistorVeiculoNenhum>();
            servicos.AddSingleton<PulverizacaoTransistorVeiculoGuia>();
            servicos.AddSingleton<PulverizacaoSimuladoVeiculoNenhum>();
            servicos.AddSingleton<PulverizacaoSimuladoVeiculoGuia>();
            servicos.AddTransient<ConfiguracaoSprayer>(ConfiguracaoDaSessao);
        }

        /// <summary>The sprayer configuration of the open session's controller kind and vehicle.</summary>
        private static ConfiguracaoSprayer ConfiguracaoDaSessao(IServiceProvider servicos)
        {
            var sessao = servicos.GetRequiredService<MaquinaSimulada>().Sessao;
            var guia = sessao?.Veiculo == TipoVeiculoSessao.Guia;
            return (sessao?.TipoControlador ?? TipoControladorSessao.PonteH) switch
            {
                TipoControladorSessao.IsoBus => guia ? servicos.GetRequiredService<PulverizacaoIsoBusVeiculoGuia>() : servicos.GetRequiredService<PulverizacaoIsoBusVeiculoNenhum>(),
                TipoControladorSessao.Transistor => guia ? servicos.GetRequiredService<PulverizacaoTransistorVeiculoGuia>() : servicos.GetRequiredService<PulverizacaoTransistorVeiculoNenhum>(),
                TipoControladorSessao.Simulado => guia ? servicos.GetRequiredService<PulverizacaoSimuladoVeiculoGuia>() : servicos.GetRequiredService<PulverizacaoSimuladoVeiculoNenhum>(),
                _ => guia ? servicos.GetRequiredService<PulverizacaoPonteHVeiculoGuia>() : servicos.GetRequiredService<PulverizacaoPonteHVeiculoNenhum>()
            };
        }
    }
}
