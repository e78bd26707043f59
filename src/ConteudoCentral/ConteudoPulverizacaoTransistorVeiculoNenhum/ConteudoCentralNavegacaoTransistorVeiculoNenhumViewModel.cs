/*
 * Wraps the sprayer configuration passed to its constructor and exposes it through a get-only
 * property fixed for the object's lifetime. Nothing here raises PropertyChanged, and unlike the
 * configuration view model it has no commands, no presenters and nothing to dispose.
 */
using System.ComponentModel;
using Solribex.Presentation.View.Components.Seletor;
using Solribex.Maquina.Controladores.ModeloApresentacao.Aplicativos.ModuloSprayer;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.ConteudoCentral.ConteudoPulverizacaoTransistorVeiculoNenhum
{
    public class ConteudoCentralNavegacaoTransistorVeiculoNenhumViewModel : IModeloApresentacaoConteudoPrincipal, INotifyPropertyChanged
    {
        public ConteudoCentralNavegacaoTransistorVeiculoNenhumViewModel(ConfiguracaoSprayer configuracaoSprayer)
        {
            this.ConfiguracaoSprayer = configuracaoSprayer;
        }

        public ConfiguracaoSprayer ConfiguracaoSprayer { get; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
