/*
 * A view model that exposes five navigation buttons, plus back and confirm, each as an ICommand
 * wrapping one async task. Every button task follows the same steps: clear UILivre and mark its
 * button Pressionado, pop the navigation stack, build its target presenter from an injected
 * factory on first use only, push that presenter modally, call Finish, then restore Normal and
 * UILivre. OnRunStarting stores the session, and only the calibration button reads it. The back
 * path pops and finishes without opening anything.
 */
#nullable disable

using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Acionamento;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Teste;
using Solribex.Maquina.Mensagens.ModuloOperacao.SessoesDoDispositivo.Dados;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Solribex.Validation;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp
{
  /// <summary>
  /// Menu of buttons for the sprayer command. Each button closes this menu, opens one settings or
  /// test screen as a modal and then finishes this menu. It needs the session as input, which
  /// it hands on to the calibration test screen.
  /// </summary>
  [Injectable]
  public class ComandoPopUpViewModel : ModeloApresentacao<SessaoDoDispositivo, Void>
  {
    /// <summary>
    /// Each factory is called only the first time its button runs. The presenter it creates is kept
    /// in the matching field below and reused on later presses of this same menu instance.
    /// </summary>
    private readonly Factory<PresenterBase<ComandoAvancadoPopUpViewModel, Void, Void>> fabricaComandoAvancadoPopUp;
    private readonly Factory<PresenterBase<SensorDePressaoPopUpViewModel, Void, Void>> fabricaSensorDePressaoPopUp;
    private readonly Factory<PresenterBase<ViewModel.Configuracao.PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComandoViewModel;
    private readonly Factory<PresenterBase<ViewModel.Teste.TesteDeCalibracaoDoComandoInformacaoViewModel, SessaoDoDispositivo, Void>> fabricaTesteDeCalibracaoDoComandoInformacaoViewModel;
    private readonly Factory<PresenterBase<ViewModel.Acionamento.AcionamentoManualDoComandoViewModel, Void, Void>> fabricaAcionamentoManualDoComandoViewModel;

    /// <summary>
    /// These cached presenters are null until their button first runs. Each is created at most once
    /// per instance of this menu.
    /// </summary>
    private PresenterBase<ComandoAvancadoPopUpViewModel, Void, Void> comandoAvancadoPopUp;
    private PresenterBase<SensorDePressaoPopUpViewModel, Void, Void> sensorDePressaoPopUp;
    private PresenterBase<ViewModel.Configuracao.PulsosFluxometroDoComandoViewModel, Void, Void> pulsosFluxometroDoComandoViewModel;
    private PresenterBase<ViewModel.Teste.TesteDeCalibracaoDoComandoInformacaoViewModel, SessaoDoDispositivo, Void> testeDeCalibracaoDoComandoInformacaoViewModel;
    private PresenterBase<ViewModel.Acionamento.AcionamentoManualDoComandoViewModel, Void, Void> acionamentoManualDoComandoViewModel;

    /// <summary>
    /// Each button command wraps a lambda that calls the matching public task, so the same task can
    /// also be invoked directly.
    /// </summary>
    private readonly SynchronizedCommand comandoBtnPopUpComandoAvancado;
    private readonly SynchronizedCommand comandoBtnPopUpSensorDePressao;
    private readonly SynchronizedCommand comandoBtnTesteDeCalibracao;
    private readonly SynchronizedCommand comandoBtnPulsosDoFluxometro;
    private readonly SynchronizedCommand comandoBtnAcionamentoManual;

    /// <summary>
    /// The back command is built from the private TaskVoltar method group rather than from
    /// TaskBtnVoltar, so the command receives the Task itself instead of going through the async
    /// void override.
    /// </summary>
    private readonly SynchronizedCommand comandoBtnVoltar;
    private readonly SynchronizedCommand comandoBtnConfirmar;

    /// <summary>
    /// Each button is set to Pressionado while its task runs and back to Normal only after all of
    /// that task's awaits have completed.
    /// </summary>
    private EstadosDoBotao estadoTesteDeCalibracao;
    private EstadosDoBotao estadoPulsosDoFluxometro;
    private EstadosDoBotao estadoSensorDePressao;
    private EstadosDoBotao estadoAcionamentoManual;
    private EstadosDoBotao estadoConfiguracaoAvancada;
    /// <summary>
    /// Set only in OnRunStarting and read only by TaskBtnTesteDeCalibracao.
    /// </summary>
    private SessaoDoDispositivo sessaoDoDispositivo;

    /// <summary>
    /// Stores the factories without calling them, so no target screen is built until its button is
    /// pressed. All commands are created here, and none depends on the session, which arrives later
    /// in OnRunStarting.
    /// </summary>
    public ComandoPopUpViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
        Factory<PresenterBase<ComandoAvancadoPopUpViewModel, Void, Void>> fabricaComandoAvancadoPopUp,
        Factory<PresenterBase<SensorDePressaoPopUpViewModel, Void, Void>> fabricaSensorDePressaoPopUp,
        Factory<PresenterBase<ViewModel.Configuracao.PulsosFluxometroDoComandoViewModel, Void, Void>> fabricaPulsosFluxometroDoComandoViewModel,
        Factory<PresenterBase<ViewModel.Teste.TesteDeCalibracaoDoComandoInformacaoViewModel, SessaoDoDispositivo, Void>> fabricaTesteDeCalibracaoDoComandoInformacaoViewModel,
        Factory<PresenterBase<ViewModel.Acionamento.AcionamentoManualDoComandoViewModel, Void, Void>> fabricaAcionamentoManualDoComandoViewModel)
        : base(bus, messageDialog, navigationController)
    {
      this.fabricaComandoAvancadoPopUp = fabricaComandoAvancadoPopUp;
      this.fabricaSensorDePressaoPopUp = fabricaSensorDePressaoPopUp;
      this.fabricaPulsosFluxometroDoComandoViewModel = fabricaPulsosFluxometroDoComandoViewModel;
      this.fabricaTesteDeCalibracaoDoComandoInformacaoViewModel = fabricaTesteDeCalibracaoDoComandoInformacaoViewModel;
      this.fabricaAcionamentoManualDoComandoViewModel = fabricaAcionamentoManualDoComandoViewModel;

      comandoBtnPopUpComandoAvancado = new SynchronizedCommand(() => TaskBtnPopUpComandoAvancado());
      comandoBtnPopUpSensorDePressao = new SynchronizedCommand(() => TaskBtnPopUpSensorDePressao());
      comandoBtnTesteDeCalibracao = new SynchronizedCommand(() => TaskBtnTesteDeCalibracao());
      comandoBtnPulsosDoFluxometro = new SynchronizedCommand(() => TaskBtnPulsosDoFluxometro());
      comandoBtnAcionamentoManual = new SynchronizedCommand(() => TaskBtnAcionamentoManual());

      comandoBtnVoltar = new SynchronizedCommand(TaskVoltar);
      comandoBtnConfirmar = new SynchronizedCommand(() => TaskBtnConfirmar());
    }

    public override ICommand BtnVoltar => comandoBtnVoltar;

    public override ICommand BtnConfirmar => comandoBtnConfirmar;

    public ICommand BtnPopUpComandoAvancado => comandoBtnPopUpComandoAvancado;

    public ICommand BtnPopUpSensorDePressao => comandoBtnPopUpSensorDePressao;

    public ICommand BtnTesteDeCalibracao => comandoBtnTesteDeCalibracao;

    public ICommand BtnPulsosDoFluxometro => comandoBtnPulsosDoFluxometro;

    public ICommand BtnAcionamentoManual => comandoBtnAcionamentoManual;

    /// <summary>
    /// Each Estado property raises OnPropertyChanged only when the value actually changes, so
    /// setting Pressionado twice in a row produces a single notification.
    /// </summary>
    public EstadosDoBotao EstadoTesteDeCalibracao
    {
      get => estadoTesteDeCalibracao;
      set
      {
        if (estadoTesteDeCalibracao != value)
        {
          estadoTesteDeCalibracao = value;
          OnPropertyChanged();
        }
      }
    }

    public EstadosDoBotao EstadoPulsosDoFluxometro
    {
      get => estadoPulsosDoFluxometro;
      set
      {
        if (estadoPulsosDoFluxometro != value)
        {
          estadoPulsosDoFluxometro = value;
          OnPropertyChanged();
        }
      }
    }

    public EstadosDoBotao EstadoSensorDePressao
    {
      get => estadoSensorDePressao;
      set
      {
        if (estadoSensorDePressao != value)
        {
          estadoSensorDePressao = value;
          OnPropertyChanged();
        }
      }
    }

    public EstadosDoBotao EstadoAcionamentoManual
    {
      get => estadoAcionamentoManual;
      set
      {
        if (estadoAcionamentoManual != value)
        {
          estadoAcionamentoManual = value;
          OnPropertyChanged();
        }
      }
    }

    public EstadosDoBotao EstadoConfiguracaoAvancada
    {
      get => estadoConfiguracaoAvancada;
      set
      {
        if (estadoConfiguracaoAvancada != value)
        {
          estadoConfiguracaoAvancada = value;
          OnPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Order matters here. The menu is popped before the ComandoAvancadoPopUpViewModel presenter is
    /// pushed, Finish is called after RunAsync returns, and the button state and UILivre are
    /// restored only after Finish completes.
    /// </summary>
    public async Task TaskBtnPopUpComandoAvancado()
    {
      UILivre = false;
      EstadoConfiguracaoAvancada = EstadosDoBotao.Pressionado;

      // ConfigureAwait(true) resumes each continuation on the captured context, so the property
      // changes at the end of the method run there.
      await NavigationController.PopAsync().ConfigureAwait(true);

      // On a second press, the presenter built on the first press is reused rather than recreated.
      if (comandoAvancadoPopUp is null)
      {
        comandoAvancadoPopUp = fabricaComandoAvancadoPopUp.Create();
      }

      await NavigationController.RunAsync(comandoAvancadoPopUp, NavigationAction.PushModal).ConfigureAwait(true);

      await Finish(Void.Value).ConfigureAwait(true);

      EstadoConfiguracaoAvancada = EstadosDoBotao.Normal;
      UILivre = true;
    }

    /// <summary>
    /// Same sequence as TaskBtnPopUpComandoAvancado, targeting the SensorDePressaoPopUpViewModel
    /// presenter and EstadoSensorDePressao.
    /// </summary>
    public async Task TaskBtnPopUpSensorDePressao()
    {
      UILivre = false;
      EstadoSensorDePressao = EstadosDoBotao.Pressionado;

      await NavigationController.PopAsync().ConfigureAwait(true);

      if (sensorDePressaoPopUp is null)
      {
        sensorDePressaoPopUp = fabricaSensorDePressaoPopUp.Create();
      }

      await NavigationController.RunAsync(sensorDePressaoPopUp, NavigationAction.PushModal).ConfigureAwait(true);

      await Finish(Void.Value).ConfigureAwait(true);

      EstadoSensorDePressao = EstadosDoBotao.Normal;
      UILivre = true;
    }

    /// <summary>
    /// Same sequence, except that the RunAsync overload used here also passes sessaoDoDispositivo
    /// as the presenter's input, matching the SessaoDoDispositivo input type of its factory.
    /// </summary>
    public async Task TaskBtnTesteDeCalibracao()
    {
      UILivre = false;
      EstadoTesteDeCalibracao = EstadosDoBotao.Pressionado;
      await NavigationController.PopAsync().ConfigureAwait(true);

      if (testeDeCalibracaoDoComandoInformacaoViewModel is null)
      {
        testeDeCalibracaoDoComandoInformacaoViewModel = fabricaTesteDeCalibracaoDoComandoInformacaoViewModel.Create();
      }

      // This is the only screen in the menu that receives the session. It is the value stored
      // in OnRunStarting, so it is null if the menu is run without going through that method.
      await NavigationController.RunAsync(testeDeCalibracaoDoComandoInformacaoViewModel, sessaoDoDispositivo, NavigationAction.PushModal).ConfigureAwait(true);

      await Finish(Void.Value).ConfigureAwait(true);

      EstadoTesteDeCalibracao = EstadosDoBotao.Normal;
      UILivre = true;
    }

    /// <summary>
    /// Same sequence for the PulsosFluxometroDoComandoViewModel presenter and
    /// EstadoPulsosDoFluxometro.
    /// </summary>
    public async Task TaskBtnPulsosDoFluxometro()
    {
      UILivre = false;
      EstadoPulsosDoFluxometro = EstadosDoBotao.Pressionado;
      await NavigationController.PopAsync().ConfigureAwait(true);

      if (pulsosFluxometroDoComandoViewModel is null)
      {
        pulsosFluxometroDoComandoViewModel = fabricaPulsosFluxometroDoComandoViewModel.Create();
      }

      await NavigationController.RunAsync(pulsosFluxometroDoComandoViewModel, NavigationAction.PushModal).ConfigureAwait(true);

      await Finish(Void.Value).ConfigureAwait(true);

      EstadoPulsosDoFluxometro = EstadosDoBotao.Normal;
      UILivre = true;
    }

    /// <summary>
    /// Same sequence for the AcionamentoManualDoComandoViewModel presenter and
    /// EstadoAcionamentoManual.
    /// </summary>
    public async Task TaskBtnAcionamentoManual()
    {
      UILivre = false;
      EstadoAcionamentoManual = EstadosDoBotao.Pressionado;
      await NavigationController.PopAsync().ConfigureAwait(true);

      if (acionamentoManualDoComandoViewModel is null)
      {
        acionamentoManualDoComandoViewModel = fabricaAcionamentoManualDoComandoViewModel.Create();
      }

      await NavigationController.RunAsync(acionamentoManualDoComandoViewModel, NavigationAction.PushModal).ConfigureAwait(true);

      await Finish(Void.Value).ConfigureAwait(true);

      EstadoAcionamentoManual = EstadosDoBotao.Normal;
      UILivre = true;
    }

    /// <summary>
    /// A base override that runs the same TaskVoltar as the back command. Because it is async void,
    /// its caller cannot await it.
    /// </summary>
    public override async void TaskBtnVoltar()
    {
      await TaskVoltar().WithSync();
    }

    /// <summary>
    /// Pops this menu and finishes it with Void.Value without opening another screen. No button
    /// state is changed on this path.
    /// </summary>
    private async Task TaskVoltar()
    {
      UILivre = false;
      await NavigationController.PopAsync().WithSync();
      await Finish(Void.Value).WithSync();
      UILivre = true;
    }

    /// <summary>
    /// Only sets UILivre to false and straight back to true, then returns an already completed
    /// task. It navigates nothing and does not call Finish.
    /// </summary>
    public Task TaskBtnConfirmar()
    {
      UILivre = false;
      UILivre = true;
      return Task.CompletedTask;
    }

    /// <summary>
    /// Runs when the menu starts. It checks the session with Requires.NotNull, marks the UI free,
    /// stores the session for the calibration button, then defers to the base implementation.
    /// </summary>
    protected override Task OnRunStarting(SessaoDoDispositivo input)
    {
      Requires.NotNull(input, nameof(input));

      UILivre = true;
      sessaoDoDispositivo = input;
      return base.OnRunStarting(input);
    }

  }
}
