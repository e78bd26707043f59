/*
 * Builds an example run of the sprayer module without the real host. Construir fills one service
 * collection in this order: the platform's registrations, then the module's, then the caller's
 * changes. It builds the container and seeds the simulated machine with an open session, a job and
 * the device records. Iniciar must run inside Executar, which pumps the main-thread context until
 * the given work ends.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Infrastructure;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloBase.DispositivosAplicativo;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.Aplicativos;
using Solribex.Maquina.Cadastro.DominioCapacidade.Mensagens.ModuloSprayer.ConfiguracaoAplicativos;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosAplicando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.DispositivosControlando;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloBase.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Alarmes;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Indicadores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.Sensores;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposAplicacao;
using Solribex.Maquina.Cadastro.DominioControlador.Mensagens.ModuloPulverizacao.TiposControlador;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Dispositivos.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.DispositivosAplicativo.Dados;
using Solribex.Maquina.Mensagens.ModuloCapacidade.Trabalhos.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosAplicando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.DispositivosControlando.Dados;
using Solribex.Maquina.Mensagens.ModuloControlador.TiposControlador.Dados;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Maquina.Simulacao;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.Speed;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Plataforma;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Solribex.Threading;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Exemplo
{
    /// <summary>
    /// Does the host platform's part: builds one container from the platform's registrations and
    /// the module's, seeds the machine with a sprayer device and its open session, and runs the
    /// main app model with that session on the main thread.
    /// </summary>
    public sealed class Hospedeiro : IDisposable
    {
        /// <summary>
        /// Owned by the host: every Obter and service property resolves from it, and Dispose
        /// disposes it together with the disposable services it created.
        /// </summary>
        private readonly ServiceProvider servicos;

        private Hospedeiro(ServiceProvider servicos, ContextoPrincipal contexto, SessaoDoDispositivo sessao)
        {
            this.servicos = servicos;
            Contexto = contexto;
            Sessao = sessao;
        }

        public ContextoPrincipal Contexto { get; }
        public SessaoDoDispositivo Sessao { get; }
        /// <summary>
        /// Each read resolves again; whether it returns the same object every time depends on the
        /// lifetime the type was registered with.
        /// </summary>
        public MaquinaSimulada Maquina => Obter<MaquinaSimulada>();
        public NavigationController Navegacao => Obter<NavigationController>();
        public MessageDialog Dialogos => Obter<MessageDialog>();
        public ModeloApresentacaoPrincipal Principal => Obter<ModeloApresentacaoPrincipal>();

        /// <summary>The main app model's run: it ends when the screen it opened closes.</summary>
        public Task Execucao { get; private set; }

        /// <summary>
        /// Fixed identities shared by every host, so the session and all the seeded records refer
        /// to the same device and job.
        /// </summary>
        public static IdentidadeDispositivo Dispositivo { get; } = new IdentidadeDispositivo(1);
        public static IdentidadeTrabalho Trabalho { get; } = new IdentidadeTrabalho(7);

        /// <param name="ajustar">Changes to the platform's registrations, such as another serial port list.</param>
        public static Hospedeiro Construir(TipoControladorSessao tipoControlador, TipoVeiculoSessao veiculo, string pastaPreferencias, Action<IServiceCollection> ajustar = null)
        {
            // The same context goes to the platform's builder and into the host, so Executar pumps
            // the context those registrations were given.
            var contexto = new ContextoPrincipal();
            var colecao = new ServiceCollection();
            // Order matters: when a type is registered more than once, GetRequiredService returns
            // the last registration, so ajustar can replace what either builder added.
            new PlataformaContainerBuilder(contexto, pastaPreferencias).Registrar(colecao);
            new SprayerCoreContainerBuilder().Registrar(colecao);
            ajustar?.Invoke(colecao);
            // ValidateOnBuild makes this throw if a registered service has a constructor
            // dependency that cannot be supplied, so a missing registration fails here rather than
            // when a screen opens.
            var servicos = colecao.BuildServiceProvider(new ServiceProviderOptions { ValidateOnBuild = true });
            var sessao = new SessaoDoDispositivo(Dispositivo, Trabalho, tipoControlador, veiculo);
            // Seeding uses the machine the container hands out now; Maquina sees these records
            // later only if the container returns that same instance.
            Semear(servicos.GetRequiredService<MaquinaSimulada>(), sessao);
            return new Hospedeiro(servicos, contexto, sessao);
        }

        /// <summary>A sprayer with three 6 m sections, on a job with a square field.</summary>
        private static void Semear(MaquinaSimulada maquina, SessaoDoDispositivo sessao)
        {
            maquina.AbrirSessao(sessao);
            // Degrees to radians, since the corners are passed in radians: -22.0 * grau is about
            // -0.38397.
            var grau = Math.PI / 180;
            // Four corners, in order round the edge, of a field 0.01 degree on each side, between
            // latitudes -22.0 and -22.01 and longitudes -47.0 and -46.99.
            maquina.AdicionarTrabalho(new Trabalho(Trabalho, "Talhao 1", new Contorno(new[]
            {
                new Position2D(-22.0 * grau, -47.0 * grau), new Position2D(-22.0 * grau, -46.99 * grau),
                new Position2D(-22.01 * grau, -46.99 * grau), new Position2D(-22.01 * grau, -47.0 * grau)
            })));
            var aplicativo = new IdentidadeDispositivoAplicativo(Dispositivo, FabricaIdentidadeAplicativo.Sprayer);
            maquina.GuardarRegistro(aplicativo, new DispositivoAplicativo<ParametrosAplicativoSprayer>(aplicativo,
                new ConfiguracaoAplicativo((byte)IdentidadeConfiguracaoAplicativoSprayer.ConfiguracaoSprayerPadraoSemOpcionais), new ParametrosAplicativoSprayer()));
            var aplicando = new IdentidadeDispositivoAplicando(Dispositivo, FabricaIdentidadeTipoAplicacao.Pulverizacao);
            maquina.GuardarRegistro(aplicando, new DispositivoAplicando<MetasSensorPulverizacao, MetasAlarmePulverizacao, MetasIndicadorPulverizacao, ParametroTipoAplicacaoPulverizacao>(
                aplicando, new MetasSensorPulverizacao(), new MetasAlarmePulverizacao(), new MetasIndicadorPulverizacao(), new ParametroTipoAplicacaoPulverizacao()));
            var controlando = new IdentidadeDispositivoControlando(Dispositivo,
                new IdentidadeTipoControlador(FabricaIdentidadeTipoAplicacao.Pulverizacao, (byte)IdentidadeTipoControladorPulverizacao.ControladorPulverizacaoPonteHSemFB));
            // One lateral offset in metres per section; ConvertAll keeps the order, giving
            // sections at -6, 0 and 6 m, each 6 m wide, all with the same -2 m second offset.
            var secoes = new[] { -6f, 0f, 6f };
            // A 2000 L tank and a working speed range of 4 to 18 km/h.
            maquina.GuardarRegistro(controlando, new DispositivoControlando<ParametroTipoAplicacaoPulverizacao>(controlando,
                new ParametroTipoAplicacaoPulverizacao { CapacidadeDoTanqueEmLitros = 2000, VelocidadeMinima = new KilometrePerHour(4), VelocidadeMaxima = new KilometrePerHour(18) },
                Array.ConvertAll(secoes, x => new SecaoDispositivo(new Metre(6), new DeslocamentoSecao(new Metre(x), new Metre(-2))))));
        }

        /// <summary>
        /// GetRequiredService throws InvalidOperationException when T has no registration, so this
        /// never returns null for a missing service.
        /// </summary>
        public T Obter<T>() => servicos.GetRequiredService<T>();

        /// <summary>Runs the work on the main thread until it ends.</summary>
        public void Executar(Func<Task> trabalho) => Contexto.Executar(trabalho);

        /// <summary>Opens the main app model with the session, as the platform does after login.</summary>
        public async Task Iniciar()
        {
            var principal = Obter<Factory<PresenterBase<ModeloApresentacaoPrincipal, SessaoDoDispositivo, Void>>>().Create();
            // The push is kept as Execucao rather than awaited, so Iniciar can return once the
            // model has started instead of when its run ends.
            Execucao = Navegacao.PushAsync(principal, Sessao);
            await principal.Model.Iniciado;
        }

        public void Dispose() => servicos.Dispose();
    }
}
