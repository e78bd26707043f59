/*
 * Implements the main-content presentation model contract, offering a PropertyChanged event and a
 * helper that raises it with the caller's member name; Dispose releases nothing.
 */
using Solribex.Presentation.View.Components.Seletor;
using System.Runtime.CompilerServices;
using System.ComponentModel;
namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral {

    public class ConteudoCentralNavegacao2ViewModel : IModeloApresentacaoConteudoPrincipal {

        public event PropertyChangedEventHandler PropertyChanged;
        public void Dispose() {

        }
        private void RaisePropertyChanged([CallerMemberName] string prop = "") {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
    }
}
