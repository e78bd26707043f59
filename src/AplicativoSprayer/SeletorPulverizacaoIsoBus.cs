/*
 * Drives the ISOBUS spraying screen for the no-vehicle setup by switching a central area among
 * configuration, navigation, operation and report views and by leaving the page. The constructor
 * links each of the four content views back to this selector, builds the command set and opens the
 * configuration view at once. The view commands only swap ConteudoAtual, except the report one,
 * which also loads telemetry. Leaving stops and finalizes the spraying controller when one exists
 * and then pops the page. When a run starts, the inherited setup runs before the configuration
 * view's sprayer model initializes the controller with the session.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.EnumTelas;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoIsoBus;
using Solribex.Framework.Aplicacao.Messaging;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloPulverizacao;
using Solribex.Maquina.Controladores.ModeloApresentacao.Controladores.ModuloVeiculo;
using Solribex.Maquina.Controladores.Mensagens.ModuloBase.DispositivosTrabalhandoPorAplicacao;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Presentation.View;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Presentation.View.UseCase;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer
{
  public class SeletorPulverizacaoIsoBus : PulverizacaoIsoBusVeiculoNenhum, ISeletorModeloApresentacaoSprayer
  {
    /// <summary>
    /// The four content views come from the constructor; each receives this selector as its
    /// ConfiguracaoSprayer there.
    /// </summary>
    private readonly ConteudoCentralConfiguracaoIsoBusViewModel configuracao;
    private readonly ConteudoCentralNavegacaoIsoBusViewModel navegacao;
    private readonly ConteudoCentralOperacaoIsoBusViewModel operacao;
    private readonly ConteudoCentralRelatorioIsoBusViewModel relatorio;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IModeloApresentacaoConteudoPrincipal conteudoAtual;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Windows.Input.ICommand exibirTrabalho;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Windows.Input.ICommand exibirDose;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Windows.Input.ICommand sair;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EnumTiposDeTelas enumTiposDeTelas;

    public SeletorPulverizacaoIsoBus(Bus bus, MessageDialog messageDialog, System.Threading.SynchronizationContext synchronizationContext, NavigationController navigationController, ConteudoCentralConfiguracaoIsoBusViewModel conteudoCentralConfiguracaoViewModel, ConteudoCentralOperacaoIsoBusViewModel conteudoCentralOperacaoViewModel, ConteudoCentralNavegacaoIsoBusViewModel conteudoCentralNavegacaoViewModel, ConteudoCentralRelatorioIsoBusViewModel conteudoCentralRelatorioIsoBusViewModel, ModeloAplicacaoControladorPulverizacaoIsoBus pulverizacao, ModeloAplicacaoControladorVeiculoNenhum veiculo)
    : base(bus, messageDialog, synchronizationContext, navigationController, pulverizacao, veiculo)
    {
      configuracao = conteudoCentralConfiguracaoViewModel;
      operacao = conteudoCentralOperacaoViewModel;
      navegacao = conteudoCentralNavegacaoViewModel;
      relatorio = conteudoCentralRelatorioIsoBusViewModel;
      // Each content view gets a reference to this selector, which ties those view instances to
      // this one selector.
      configuracao.ConfiguracaoSprayer = this;
      operacao.ConfiguracaoSprayer = this;
      navegacao.ConfiguracaoSprayer = this;
      relatorio.ConfiguracaoSprayer = this;
      // The list holds configuracao, navegacao and operacao in that order; relatorio is left out
      // and is shown only through ExibirRelatorio.
      ConteudosPrincipais = new ObservableCollection<IModeloApresentacaoConteudoPrincipal>() { configuracao, navegacao, operacao };
      // ExibirIndicadores and ExibirConfiguracao wrap the same task, so both show the
      // configuration view.
      ExibirIndicadores = new SynchronizedCommand(TarefaExibirConfiguracao);
      ExibirOperacao = new SynchronizedCommand(TarefaExibirOeracao);
      ExibirNavegacao = new SynchronizedCommand(TarefaExibirNavegacao);
      ExibirConfiguracao = new SynchronizedCommand(TarefaExibirConfiguracao);
      ExibirRelatorio = new SynchronizedCommand(TarefaExibirRelatorio);
      // Sair and Voltar both run TaskVoltar, so either one goes through the controller shutdown
      // before the page is popped.
      Sair = new SynchronizedCommand(TaskVoltar);
      Voltar = new SynchronizedCommand(TaskVoltar);
      // Called directly because its task completes at once; ConteudoAtual is the configuration
      // view before the constructor returns.
      TarefaExibirConfiguracao();
    }

    public IModeloApresentacaoConteudoPrincipal ConteudoAtual
    {
      get => conteudoAtual;
      set
      {
        // Setting the view already shown raises no PropertyChanged, so pressing the active tab
        // again does not refresh bindings.
        if (object.Equals(conteudoAtual, value))
          return;
        conteudoAtual = value;
        OnPropertyChanged(nameof (ConteudoAtual));
      }
    }

    public ObservableCollection<IModeloApresentacaoConteudoPrincipal> ConteudosPrincipais { get; }

    public System.Windows.Input.ICommand ConfigurarSecaoPulverizacao { get; }

    public System.Windows.Input.ICommand Voltar { get; }

    public System.Windows.Input.ICommand BotaoCriarBordadura { get; }

    public System.Windows.Input.ICommand BotaoOcultarBordadura { get; }

    public System.Windows.Input.ICommand ExibirIndicadores { get; }

    public System.Windows.Input.ICommand BotaoMargemBordadura { get; }

    public System.Windows.Input.ICommand BotaoRealinharBordadura { get; }

    public System.Windows.Input.ICommand BotaoGerenciarABReta { get; }

    public System.Windows.Input.ICommand BotaoMostrarOcultarMargemBordadura { get; }

    public System.Windows.Input.ICommand BotaoGravarCurvaLivre { get; }

    public System.Windows.Input.ICommand BotaoGerenciarABCurva { get; }

    public System.Windows.Input.ICommand BotaoCriarBandeira { get; }

    public System.Windows.Input.ICommand BotaoTesoura { get; }

    public System.Windows.Input.ICommand BotaoOcultarBandeira { get; }

    public System.Windows.Input.ICommand BotaoBussola { get; }

    public System.Windows.Input.ICommand BotaoBordadura { get; }

    public System.Windows.Input.ICommand BotaoAlinharTiroReto { get; }

    /// <summary>
    /// Not assigned in the constructor; the setter raises PropertyChanged only when a different
    /// command instance is given.
    /// </summary>
    public System.Windows.Input.ICommand ExibirTrabalho
    {
      get => exibirTrabalho;
      set
      {
        if (object.Equals(exibirTrabalho, value))
          return;
        exibirTrabalho = value;
        OnPropertyChanged(nameof (ExibirTrabalho));
      }
    }

    public System.Windows.Input.ICommand ExibirDose
    {
      get => exibirDose;
      set
      {
        if (object.Equals(exibirDose, value))
          return;
        exibirDose = value;
        OnPropertyChanged(nameof (ExibirDose));
      }
    }

    public System.Windows.Input.ICommand ExibirOperacao { get; }

    public System.Windows.Input.ICommand BotaoPilotoAutomatico { get; }

    public System.Windows.Input.ICommand ExibirRelatorio { get; }

    public System.Windows.Input.ICommand BotaoReajustar { get; }

    public System.Windows.Input.ICommand BotaoCurvaLivre { get; }

    public System.Windows.Input.ICommand ExibirConfiguracao { get; }

    public System.Windows.Input.ICommand ExibirNavegacao { get; }

    public System.Windows.Input.ICommand BotaoRealinhar { get; }

    public System.Windows.Input.ICommand BotaoPontoA { get; }

    public System.Windows.Input.ICommand BotaoPontoB { get; }

    public System.Windows.Input.ICommand BotaoRetaAB { get; }

    public System.Windows.Input.ICommand BotaoCurvaAB { get; }

    public System.Windows.Input.ICommand BotaoApagarLinhaTiroReto { get; }

    public System.Windows.Input.ICommand BotaoPower { get; }

    public System.Windows.Input.ICommand BotaoVoltarMenu { get; }

    public System.Windows.Input.ICommand BotaoBandeira { get; }

    /// <summary>
    /// Assigned once by the constructor; a later assignment notifies bindings only if it is a
    /// different command.
    /// </summary>
    public System.Windows.Input.ICommand Sair
    {
      get => sair;
      set
      {
        if (object.Equals(sair, value))
          return;
        sair = value;
        OnPropertyChanged(nameof (Sair));
      }
    }

    public System.Windows.Input.ICommand BotaoMarcar { get; }

    public EnumTiposDeTelas EnumTiposDeTelas
    {
      get => enumTiposDeTelas;
      set
      {
        // Enum values compare by value, so re-setting the same screen type raises no notification.
        if (enumTiposDeTelas == value)
          return;
        enumTiposDeTelas = value;
        OnPropertyChanged(nameof (EnumTiposDeTelas));
      }
    }

    /// <summary>
    /// Each null check skips only the controller steps; the page is still popped when the model or
    /// its controller is null.
    /// </summary>
    private async Task TaskVoltar()
    {
      if (ModeloAplicacaoControladorPulverizacaoIsoBus != null)
      {
        if (ModeloAplicacaoControladorPulverizacaoIsoBus.Controlador != null)
        {
          // With Status true, ComandoAlteraStatus runs before ComandoFinalizar; with Status false
          // only ComandoFinalizar runs. Both receive a null parameter.
          if (ModeloAplicacaoControladorPulverizacaoIsoBus.Controlador.StatusControlador.Status)
            ModeloAplicacaoControladorPulverizacaoIsoBus.ComandoAlteraStatus.Execute(null);
          ModeloAplicacaoControladorPulverizacaoIsoBus.ComandoFinalizar.Execute(null);
        }
      }
      // Removes this page from the navigation stack after the controller commands have run.
      await NavigationController.PopAsync(this).WithSync();
    }

    private Task TarefaExibirConfiguracao()
    {
      ConteudoAtual = configuracao;
      return Task.CompletedTask;
    }

    private async Task TarefaExibirRelatorio()
    {
      // The report view is shown before any data is loaded, so it is visible while the fetches
      // below run.
      ConteudoAtual = relatorio;
      // The five fetches are awaited one after another, not in parallel; if one throws, the ones
      // after it do not run.
      await relatorio.ObterTelemetriasContinuasResumidas().WithSync();
      await relatorio.ObterTelemetriasIntermitentes().WithSync();
      await relatorio.ObterTelemetriasIntermitentesResumidas().WithSync();
      await relatorio.ObterTelemetriasPontuais().WithSync();
      await relatorio.ObterTelemetriasPontuaisResumidas().WithSync();
    }

    private Task TarefaExibirNavegacao()
    {
      ConteudoAtual = navegacao;
      return Task.CompletedTask;
    }

    private Task TarefaExibirOeracao()
    {
      ConteudoAtual = operacao;
      return Task.CompletedTask;
    }

    /// <summary>
    /// The base run setup comes first, then the session's job and device records are loaded.
    /// </summary>
    protected override async Task OnRunStarting(SessaoDoDispositivo input)
    {
      await base.OnRunStarting(input);
      // If the inherited setup throws, this initialization is not attempted.
      await configuracao.SprayerViewModel.InicializarControlador(input).WithSync();
    }

    /// <summary>
    /// Satisfies the interface with the MonitorDispositivos inherited from the base class.
    /// </summary>
    MonitorDispositivos ISeletorModeloApresentacaoSprayer.MonitorDispositivos => MonitorDispositivos;
  }
}
