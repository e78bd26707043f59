/*
 * Abstract base for presentation models that take a message bus, a dialog service and a navigation
 * controller at construction and expose them to subclasses. Subclasses must supply the back and
 * confirm commands and the back task. It keeps two change-notifying flags, UILivre and
 * ExibirCarregamento. PopToRoot uses the navigation controller to dispose presenters.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Solribex.Domain.Application.Messaging;
using Solribex.Maquina.Mensagens;
using Solribex.Presentation.View;
using Solribex.Presentation.View.UseCase;
using Solribex.Validation;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel
{
    public abstract class ModeloApresentacao<TInput, TResult> : PresentationModelBase<TInput, TResult>
    {
        public abstract ICommand BtnConfirmar { get; }

        public abstract ICommand BtnVoltar { get; }
        public abstract void TaskBtnVoltar();

        protected ModeloApresentacao(
            Bus bus,
            MessageDialog messageDialog,
            NavigationController navigationController)
        {
            Requires.NotNull(bus, nameof(bus));
            Requires.NotNull(messageDialog, nameof(messageDialog));
            Requires.NotNull(navigationController, nameof(navigationController));
            Bus = bus;
            MessageDialog = messageDialog;
            NavigationController = navigationController;
            // The backing field already starts false, so the setter's equality guard returns early
            // and no change notification is raised here.
            ExibirCarregamento = false;
        }

        public Bus Bus { get; }

        [SuppressMessage(category: "Critical Code Smell", checkId: "S4487", Justification = "<Pendente>")]
        public NavigationController NavigationController { get; }

        public MessageDialog MessageDialog { get; }

        private bool _UILivre;
        public bool UILivre
        {
            get => _UILivre;
            set
            {
                // The guard limits notifications to real changes: setting true twice in a row
                // raises a single notification.
                if (_UILivre == value) return;
                _UILivre = value;
                OnPropertyChanged(nameof(UILivre));
            }
        }

        private bool _ExibirCarregamento;
        [Display(Name = "ExibirCarregamento", GroupName = "Dados", Order = 1)]
        public bool ExibirCarregamento
        {
            get { return _ExibirCarregamento; }
            set
            {
                if (_ExibirCarregamento == value) return;
                _ExibirCarregamento = value;
                OnPropertyChanged(nameof(ExibirCarregamento));
            }
        }

        public void PopToRoot()
        {
            // The count is read once, so the loop runs that many times even if disposing changes
            // the stack, and a count of 0 disposes nothing. Each pass disposes whatever
            // CurrentPresenter is at that moment.
            var contador = NavigationController.NavigationStackCount;
            while (contador > 0)
            {
                NavigationController.CurrentPresenter.Dispose();
                contador--;
            }
        }
    }
}
