/*
 * A menu view model with two buttons, each following the same steps: disable the UI and mark its
 * button Pressionado, pop this menu, build its target presenter on first use, push it modally,
 * call Finish, then restore Normal and UILivre. The targets are the
 * InerciaDoCorteDasSecoesViewModel and EnderecoDaEletronicaViewModel presenters. The back button
 * pops and finishes without opening either. The menu takes no input and returns Void.
 */
#nullable disable

using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.Estados;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Configuracao;
using Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao;
using Solribex.Domain.Application.Messaging;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.PopUp
{
  [Injectable]
  public class ControleDeSecaoPopUpViewModel : ModeloApresentacao<Void, Void>
  {
    private readonly Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>> fabricaInerciaDoCorteDasSecoesViewModel;
    private readonly Factory<PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>> fabricaEnderecoDaEletronicaViewModel;

    /// <summary>
    /// Null until their button first runs, then reused for every later press on this menu instance.
    /// </summary>
    private PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void> inerciaDoCorteDasSecoesViewModel;
    private PresenterBase<EnderecoDaEletronicaViewModel, Void, Void> enderecoDaEletronicaViewModel;

    private readonly SynchronizedCommand comandoBtnInerciaDoCorteDeSecao;
    private readonly SynchronizedCommand comandoBtnEndereco;
    private readonly SynchronizedCommand comandoBtnVoltar;
    private readonly SynchronizedCommand comandoBtnConfirmar;

    private EstadosDoBotao estadoInerciaNoCorteDeSecao;
    private EstadosDoBotao estadoEndereco;

    public ControleDeSecaoPopUpViewModel(Bus bus, MessageDialog messageDialog, NavigationController navigationController,
        Factory<PresenterBase<InerciaDoCorteDasSecoesViewModel, Void, Void>> fabricaInerciaDoCorteDasSecoesViewModel,
        Factory<PresenterBase<EnderecoDaEletronicaViewModel, Void, Void>> fabricaEnderecoDaEletronicaViewModel)
        : base(bus, messageDialog, navigationController)
    {
      this.fabricaInerciaDoCorteDasSecoesViewModel = fabricaInerciaDoCorteDasSecoesViewModel;
      this.fabricaEnderecoDaEletronicaViewModel = fabricaEnderecoDaEletronicaViewModel;

      // Back is bound to TaskVoltar itself, not to the async void TaskBtnVoltar override, so the
      // command receives the Task.
      comandoBtnVoltar = new SynchronizedCommand(TaskVoltar);
      comandoBtnConfirmar = new SynchronizedCommand(() => TaskBtnConfirmar());
      comandoBtnInerciaDoCorteDeSecao = new SynchronizedCommand(() => TaskBtnInerciaDoCorteDeSecao());
      comandoBtnEndereco = new SynchronizedCommand(() => TaskBtnEndereco());
    }

    public override ICommand BtnVoltar => comandoBtnVoltar;

    public override ICommand BtnConfirmar => comandoBtnConfirmar;

    /// <summary>
    /// A base override that runs the same TaskVoltar. Because it is async void, its caller cannot
    /// await it.
    /// </summary>
    public override async void TaskBtnVoltar()
    {
      await TaskVoltar().WithSync();
    }

    /// <summary>
    /// Pops and finishes with Void.Value. Neither button's state is touched here.
    /// </summary>
    private async Task TaskVoltar()
    {
      UILivre = false;
      await NavigationController.PopAsync().WithSync();
      await Finish(Void.Value).WithSync();
      UILivre = true;
    }

    /// <summary>
    /// Only flips UILivre off and on and returns a completed task.
    /// </summary>
    public Task TaskBtnConfirmar()
    {
      UILivre = false;
      UILivre = true;
      return Task.CompletedTask;
    }

    public ICommand BtnInerciaDoCorteDeSecao => comandoBtnInerciaDoCorteDeSecao;

    public ICommand BtnEndereco => comandoBtnEndereco;

    /// <summary>
    /// Both state setters raise OnPropertyChanged only when the value differs, so resetting an
    /// already Normal button to Normal sends no notification.
    /// </summary>
    public EstadosDoBotao EstadoInerciaNoCorteDeSecao
    {
      get => estadoInerciaNoCorteDeSecao;
      set
      {
        if (estadoInerciaNoCorteDeSecao != value)
        {
          estadoInerciaNoCorteDeSecao = value;
          OnPropertyChanged();
        }
      }
    }

    public EstadosDoBotao EstadoEndereco
    {
      get => estadoEndereco;
      set
      {
        if (estadoEndereco != value)
        {
          estadoEndereco = value;
          OnPropertyChanged();
        }
      }
    }

    /// <summary>
    /// The pop comes before the push, and the state reset waits until Finish has completed.
    /// ConfigureAwait(true) resumes each step on the captured context, where these property setters
    /// run.
    /// </summary>
    public async Task TaskBtnInerciaDoCorteDeSecao()
    {
      UILivre = false;
      EstadoInerciaNoCorteDeSecao = EstadosDoBotao.Pressionado;
      await NavigationController.PopAsync().ConfigureAwait(true);

      if (inerciaDoCorteDasSecoesViewModel is null)
      {
        inerciaDoCorteDasSecoesViewModel = fabricaInerciaDoCorteDasSecoesViewModel.Create();
      }

      await NavigationController.RunAsync(inerciaDoCorteDasSecoesViewModel, NavigationAction.PushModal).ConfigureAwait(true);

      await Finish(Void.Value).ConfigureAwait(true);

      EstadoInerciaNoCorteDeSecao = EstadosDoBotao.Normal;
      UILivre = true;
    }

    /// <summary>
    /// Same sequence as TaskBtnInerciaDoCorteDeSecao, for the EnderecoDaEletronicaViewModel
    /// presenter and EstadoEndereco.
    /// </summary>
    public async Task TaskBtnEndereco()
    {
      UILivre = false;
      EstadoEndereco = EstadosDoBotao.Pressionado;

      await NavigationController.PopAsync().ConfigureAwait(true);

      if (enderecoDaEletronicaViewModel is null)
      {
        enderecoDaEletronicaViewModel = fabricaEnderecoDaEletronicaViewModel.Create();
      }

      await NavigationController.RunAsync(enderecoDaEletronicaViewModel, NavigationAction.PushModal).ConfigureAwait(true);

      await Finish(Void.Value).ConfigureAwait(true);

      EstadoEndereco = EstadosDoBotao.Normal;
      UILivre = true;
    }

    /// <summary>
    /// Marks the UI free before delegating to the base start logic. There is no input to store.
    /// </summary>
    protected override Task OnRunStarting(Void input)
    {
      UILivre = true;
      return base.OnRunStarting(input);
    }
  }
}
