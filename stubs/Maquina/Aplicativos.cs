// Stand-in for the machine platform's sprayer application models (Solribex.Maquina.Controladores
// .ModeloApresentacao.Aplicativos.ModuloSprayer): the main app model that opens the screen of
// the session's controller kind and vehicle, and the bases of those screens, each holding its
// spraying and vehicle controller models.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloPulverizacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer
{
    /// <summary>A sprayer screen run for a device session, with its two controller models.</summary>
    public class ConfiguracaoSprayer : PresentationModelBase<SessaoDoDispositivo, Void>
    {
        public ConfiguracaoSprayer(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController,
            ModeloAplicacaoControladorPulverizacao modeloAplicacaoControladorPulverizacao, ModeloAplicacaoControladorVeiculo modeloAplicacaoControladorVeiculo)
        {
            Bus = bus;
            MessageDialog = messageDialog;
            SynchronizationContext = synchronizationContext;
            NavigationController = navigationController;
            ModeloAplicacaoControladorPulverizacao = modeloAplicacaoControladorPulverizacao;
            ModeloAplicacaoControladorVeiculo = modeloAplicacaoControladorVeiculo;
            ComandoInicializar = new SynchronizedCommand(() =>
            {
                modeloAplicacaoControladorPulverizacao.ComandoInicializar.Execute(null);
                modeloAplicacaoControladorVeiculo.ComandoInicializar.Execute(null);
            });
            ComandoFinalizar = new SynchronizedCommand(() =>
            {
                modeloAplicacaoControladorPulverizacao.ComandoFinalizar.Execute(null);
                modeloAplicacaoControladorVeiculo.ComandoFinalizar.Execute(null);
            });
        }

        public Bus Bus { get; }
        public MessageDialog MessageDialog { get; }
        public SynchronizationContext SynchronizationContext { get; }
        public NavigationController NavigationController { get; }
        public SessaoDoDispositivo SessaoDoDispositivo { get; private set; }
        public ModeloAplicacaoControladorPulverizacao ModeloAplicacaoControladorPulverizacao { get; }
        public ModeloAplicacaoControladorVeiculo ModeloAplicacaoControladorVeiculo { get; }
        public MonitorDispositivos MonitorDispositivos => ModeloAplicacaoControladorPulverizacao.MonitorDispositivos;

        /// <summary>Starts both controllers.</summary>
        public ICommand ComandoInicializar { get; }

        /// <summary>Stops both controllers.</summary>
        public ICommand ComandoFinalizar { get; }

        protected override async Task OnRunStarting(SessaoDoDispositivo input)
        {
            SessaoDoDispositivo = input;
            if (input == null) return;
            await ModeloAplicacaoControladorPulverizacao.Carregar(input).ConfigureAwait(true);
            await ModeloAplicacaoControladorVeiculo.Carregar(input).ConfigureAwait(true);
            await MonitorDispositivos.Iniciar(input.Identidade.IdentidadeDispositivo, CancellationToken.None).ConfigureAwait(true);
        }
    }

    /// <summary>A screen's base for one spraying controller kind and one vehicle kind.</summary>
    public abstract class PulverizacaoSprayer<TPulverizacao, TVeiculo> : ConfiguracaoSprayer
        where TPulverizacao : ModeloAplicacaoControladorPulverizacao
        where TVeiculo : ModeloAplicacaoControladorVeiculo
    {
        protected PulverizacaoSprayer(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, TPulverizacao pulverizacao, TVeiculo veiculo)
            : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
        {
        }

        protected TPulverizacao Pulverizacao => (TPulverizacao)ModeloAplicacaoControladorPulverizacao;

        protected TVeiculo Veiculo => (TVeiculo)ModeloAplicacaoControladorVeiculo;
    }

    public class PulverizacaoPonteHVeiculoNenhum : PulverizacaoSprayer<ModeloAplicacaoControladorPulverizacaoPonteH, ModeloAplicacaoControladorVeiculoNenhum>
    {
        public PulverizacaoPonteHVeiculoNenhum(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, ModeloAplicacaoControladorPulverizacaoPonteH pulverizacao, ModeloAplicacaoControladorVeiculoNenhum veiculo)
            : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
        {
        }

        public ModeloAplicacaoControladorPulverizacaoPonteH ModeloAplicacaoControladorPulverizacaoPonteH => Pulverizacao;
        public ModeloAplicacaoControladorVeiculoNenhum ModeloAplicacaoControladorVeiculoNenhum => Veiculo;
    }

    public class PulverizacaoPonteHVeiculoGuia : PulverizacaoSprayer<ModeloAplicacaoControladorPulverizacaoPonteH, ModeloAplicacaoControladorVeiculoGuia>
    {
        public PulverizacaoPonteHVeiculoGuia(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, ModeloAplicacaoControladorPulverizacaoPonteH pulverizacao, ModeloAplicacaoControladorVeiculoGuia veiculo)
            : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
        {
        }

        public ModeloAplicacaoControladorPulverizacaoPonteH ModeloAplicacaoControladorPulverizacaoPonteH => Pulverizacao;
        public ModeloAplicacaoControladorVeiculoGuia ModeloAplicacaoControladorVeiculoGuia => Veiculo;
    }

    public class PulverizacaoIsoBusVeiculoNenhum : PulverizacaoSprayer<ModeloAplicacaoControladorPulverizacaoIsoBus, ModeloAplicacaoControladorVeiculoNenhum>
    {
        public PulverizacaoIsoBusVeiculoNenhum(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, ModeloAplicacaoControladorPulverizacaoIsoBus pulverizacao, ModeloAplicacaoControladorVeiculoNenhum veiculo)
            : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
        {
        }

        public ModeloAplicacaoControladorPulverizacaoIsoBus ModeloAplicacaoControladorPulverizacaoIsoBus => Pulverizacao;
        public ModeloAplicacaoControladorVeiculoNenhum ModeloAplicacaoControladorVeiculoNenhum => Veiculo;
    }

    public class PulverizacaoIsoBusVeiculoGuia : PulverizacaoSprayer<ModeloAplicacaoControladorPulverizacaoIsoBus, ModeloAplicacaoControladorVeiculoGuia>
    {
        public PulverizacaoIsoBusVeiculoGuia(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, ModeloAplicacaoControladorPulverizacaoIsoBus pulverizacao, ModeloAplicacaoControladorVeiculoGuia veiculo)
            : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
        {
        }

        public ModeloAplicacaoControladorPulverizacaoIsoBus ModeloAplicacaoControladorPulverizacaoIsoBus => Pulverizacao;
        public ModeloAplicacaoControladorVeiculoGuia ModeloAplicacaoControladorVeiculoGuia => Veiculo;
    }

    public class PulverizacaoTransistorVeiculoNenhum : PulverizacaoSprayer<ModeloAplicacaoControladorPulverizacaoTransistor, ModeloAplicacaoControladorVeiculoNenhum>
    {
        public PulverizacaoTransistorVeiculoNenhum(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, ModeloAplicacaoControladorPulverizacaoTransistor pulverizacao, ModeloAplicacaoControladorVeiculoNenhum veiculo)
            : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
        {
        }

        public ModeloAplicacaoControladorPulverizacaoTransistor ModeloAplicacaoControladorPulverizacaoTransistor => Pulverizacao;
        public ModeloAplicacaoControladorVeiculoNenhum ModeloAplicacaoControladorVeiculoNenhum => Veiculo;
    }

    public class PulverizacaoTransistorVeiculoGuia : PulverizacaoSprayer<ModeloAplicacaoControladorPulverizacaoTransistor, ModeloAplicacaoControladorVeiculoGuia>
    {
        public PulverizacaoTransistorVeiculoGuia(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, ModeloAplicacaoControladorPulverizacaoTransistor pulverizacao, ModeloAplicacaoControladorVeiculoGuia veiculo)
            : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
        {
        }

        public ModeloAplicacaoControladorPulverizacaoTransistor ModeloAplicacaoControladorPulverizacaoTransistor => Pulverizacao;
        public ModeloAplicacaoControladorVeiculoGuia ModeloAplicacaoControladorVeiculoGuia => Veiculo;
    }

    /// <summary>The platform's own screen for a simulated sprayer without a vehicle.</summary>
    public sealed class PulverizacaoSimuladoVeiculoNenhum : PulverizacaoSprayer<ModeloAplicacaoControladorPulverizacaoNenhum, ModeloAplicacaoControladorVeiculoNenhum>
    {
        public PulverizacaoSimuladoVeiculoNenhum(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, ModeloAplicacaoControladorPulverizacaoNenhum pulverizacao, ModeloAplicacaoControladorVeiculoNenhum veiculo)
            : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
        {
        }
    }

    /// <summary>The platform's own screen for a simulated sprayer with a guidance vehicle.</summary>
    public sealed class PulverizacaoSimuladoVeiculoGuia : PulverizacaoSprayer<ModeloAplicacaoControladorPulverizacaoNenhum, ModeloAplicacaoControladorVeiculoGuia>
    {
        public PulverizacaoSimuladoVeiculoGuia(Bus bus, MessageDialog messageDialog, SynchronizationContext synchronizationContext, NavigationController navigationController, ModeloAplicacaoControladorPulverizacaoNenhum pulverizacao, ModeloAplicacaoControladorVeiculoGuia veiculo)
            : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
        {
        }
    }

    /// <summary>
    /// The sprayer application: run with a device session, it opens the screen that the session's
    /// controller kind and vehicle select, each type argument paired with its factory in the
    /// order PonteH, IsoBus, Transistor, Simulado without a vehicle, then the same with a guidance
    /// vehicle. It finishes when that screen closes.
    /// </summary>
    public abstract class AplicativoSprayer<TPonteHVeiculoNenhum, TIsoBusVeiculoNenhum, TTransistorVeiculoNenhum, TSimuladoVeiculoNenhum, TPonteHVeiculoGuia, TIsoBusVeiculoGuia, TTransistorVeiculoGuia, TSimuladoVeiculoGuia> : PresentationModelBase<SessaoDoDispositivo, Void>
        where TPonteHVeiculoNenhum : PresentationModelBase<SessaoDoDispositivo, Void>
        where TIsoBusVeiculoNenhum : PresentationModelBase<SessaoDoDispositivo, Void>
        where TTransistorVeiculoNenhum : PresentationModelBase<SessaoDoDispositivo, Void>
        where TSimuladoVeiculoNenhum : PresentationModelBase<SessaoDoDispositivo, Void>
        where TPonteHVeiculoGuia : PresentationModelBase<SessaoDoDispositivo, Void>
        where TIsoBusVeiculoGuia : PresentationModelBase<SessaoDoDispositivo, Void>
        where TTransistorVeiculoGuia : PresentationModelBase<SessaoDoDispositivo, Void>
        where TSimuladoVeiculoGuia : PresentationModelBase<SessaoDoDispositivo, Void>
    {
        private readonly Func<SessaoDoDispositivo, Task>[] abrir;

        protected AplicativoSprayer(Bus bus, MessageDialog messageDialog, NavigationController navigationController, SynchronizationContext synchronizationContext,
            Factory<PresenterBase<TPonteHVeiculoNenhum, SessaoDoDispositivo, Void>> fabricaPonteHVeiculoNenhum, Factory<PresenterBase<TIsoBusVeiculoNenhum, SessaoDoDispositivo, Void>> fabricaIsoBusVeiculoNenhum,
            Factory<PresenterBase<TTransistorVeiculoNenhum, SessaoDoDispositivo, Void>> fabricaTransistorVeiculoNenhum, Factory<PresenterBase<TSimuladoVeiculoNenhum, SessaoDoDispositivo, Void>> fabricaSimuladoVeiculoNenhum,
            Factory<PresenterBase<TPonteHVeiculoGuia, SessaoDoDispositivo, Void>> fabricaPonteHVeiculoGuia, Factory<PresenterBase<TIsoBusVeiculoGuia, SessaoDoDispositivo, Void>> fabricaIsoBusVeiculoGuia,
            Factory<PresenterBase<TTransistorVeiculoGuia, SessaoDoDispositivo, Void>> fabricaTransistorVeiculoGuia, Factory<PresenterBase<TSimuladoVeiculoGuia, SessaoDoDispositivo, Void>> fabricaSimuladoVeiculoGuia)
        {
            Bus = bus;
            MessageDialog = messageDialog;
            NavigationController = navigationController;
            SynchronizationContext = synchronizationContext;
            abrir = new Func<SessaoDoDispositivo, Task>[]
            {
                s => Abrir(fabricaPonteHVeiculoNenhum, s), s => Abrir(fabricaIsoBusVeiculoNenhum, s), s => Abrir(fabricaTransistorVeiculoNenhum, s), s => Abrir(fabricaSimuladoVeiculoNenhum, s),
                s => Abrir(fabricaPonteHVeiculoGuia, s), s => Abrir(fabricaIsoBusVeiculoGuia, s), s => Abrir(fabricaTransistorVeiculoGuia, s), s => Abrir(fabricaSimuladoVeiculoGuia, s)
            };
        }

        public Bus Bus { get; }
        public MessageDialog MessageDialog { get; }
        public NavigationController NavigationController { get; }
        public SynchronizationContext SynchronizationContext { get; }

        /// <summary>The screen opened for the session.</summary>
        public object ModeloAberto { get; private set; }

        protected override async Task OnRunStarting(SessaoDoDispositivo input)
        {
            var indice = (int)input.TipoControlador + (input.Veiculo == TipoVeiculoSessao.Guia ? 4 : 0);
            await abrir[indice](input).ConfigureAwait(true);
        }

        /// <summary>Pushes the screen with the session; ends once the screen has started.</summary>
        private Task Abrir<T>(Factory<PresenterBase<T, SessaoDoDispositivo, Void>> fabrica, SessaoDoDispositivo sessao)
            where T : PresentationModelBase<SessaoDoDispositivo, Void>
        {
            var presenter = fabrica.Create();
            ModeloAberto = presenter.Model;
            OnPropertyChanged(nameof(ModeloAberto));
            _ = FinalizarAoFechar(NavigationController.PushAsync(presenter, sessao));
            return presenter.Model.Iniciado;
        }

        private async Task FinalizarAoFechar(Task fechado)
        {
            try { await fechado.ConfigureAwait(true); }
            finally { await Finish(Void.Value).ConfigureAwait(true); }
        }
    }
}
