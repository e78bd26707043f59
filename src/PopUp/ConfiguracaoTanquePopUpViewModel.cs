/*
 * A menu view model with a single button that pops this menu, opens the ConfigurarTanqueViewModel
 * presenter as a modal and then finishes. Its back button pops and finishes without opening
 * anything.
 */
#nullable disable

using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp
{
  [Injectable]
  public class ConfiguracaoTanquePopUpViewModel : ModeloApresentacao<Void, Void>
  {
    private readonly Factory<PresenterBase<ConfigurarTanqueViewModel, Void, Void>> fabricaConfigurarTanqueViewModel;

    /// <summary>
    /// Built from the factory on the first press only, then reused on later presses.
    /// </summary>
    private PresenterBase<ConfigurarTanqueViewModel, Void, Void> configurarTanqueViewModel;

    private readonly SynchronizedCommand comandoBtnConfigurarTanque;
    private readonly SynchronizedCommand comandoBtnVoltar;
    private readonly SynchronizedCommand comandoBtnConfirmar;

    private EstadosDoBotao estadoConfigurar;

    public ConfiguracaoTanquePopUpViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
        Factory<PresenterBase<ConfigurarTanqueViewModel, Void, Void>> fabricaConfigurarTanqueViewModel)
        : base(bus, messageDialog, navigationController)
    {
      this.fabricaConfigurarTanqueViewModel = fabricaConfigurarTanqueViewModel;

      comandoBtnConfigurarTanque = new SynchronizedCommand(() => TaskBtnConfigurarTanque());

      // Back uses the TaskVoltar method group directly. TaskBtnVoltar is the async void override
      // that wraps the same task.
      comandoBtnVoltar = new SynchronizedCommand(TaskVoltar);
      comandoBtnConfirmar = new SynchronizedCommand(() => TaskBtnConfirmar());
    }

    public override ICommand BtnVoltar => comandoBtnVoltar;

    public override ICommand BtnConfirmar => comandoBtnConfirmar;

    public ICommand BtnConfigurarTanque => comandoBtnConfigurarTanque;

    public override async void TaskBtnVoltar()
    {
      await TaskVoltar().WithSync();
    }

    private async Task TaskVoltar()
    {
      UILivre = false;
      await NavigationController.PopAsync().WithSync();
      await Finish(Void.Value).WithSync();
      UILivre = true;
    }

    /// <summary>
    /// Only toggles UILivre off and on and returns a completed task. No navigation or Finish
    /// happens.
    /// </summary>
    public Task TaskBtnConfirmar()
    {
      UILivre = false;
      UILivre = true;
      return Task.CompletedTask;
    }

    /// <summary>
    /// Pops before pushing the modal and calls Finish after RunAsync returns. It restores
    /// EstadoConfigurar to Normal and UILivre to true only once every await has completed, and
    /// ConfigureAwait(true) keeps those property changes on the captured context.
    /// </summary>
    public async Task TaskBtnConfigurarTanque()
    {
      UILivre = false;
      EstadoConfigurar = EstadosDoBotao.Pressionado;

      await NavigationController.PopAsync().ConfigureAwait(true);

      if (configurarTanqueViewModel is null)
      {
        configurarTanqueViewModel = fabricaConfigurarTanqueViewModel.Create();
      }

      await NavigationController.RunAsync(configurarTanqueViewModel, NavigationAction.PushModal).ConfigureAwait(true);

      await Finish(Void.Value).ConfigureAwait(true);

      EstadoConfigurar = EstadosDoBotao.Normal;
      UILivre = true;
    }

    /// <summary>
    /// Notifies only when the value actually changes.
    /// </summary>
    public EstadosDoBotao EstadoConfigurar
    {
      get => estadoConfigurar;
      set
      {
        if (estadoConfigurar != value)
        {
          estadoConfigurar = value;
          OnPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Takes no input. It only marks the UI free before the base start logic runs.
    /// </summary>
    protected override Task OnRunStarting(Void input)
    {
      UILivre = true;
      return base.OnRunStarting(input);
    }
  }
}
