using System.Collections.ObjectModel;
using System.ComponentModel;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.Informacao {
    public partial class InformacaoDoGpsViewModel {
        /// <summary>
        /// Each new status of the selected vehicle refreshes the satellite data and, while the
        /// screen is collecting, adds the vehicle's position to the last 50 drawn.
        /// </summary>
        void OnStatusVehicleSelectedChanged(object sender, PropertyChangedEventArgs e) {
            if (!getPositionData) return;
            ObterStatusGps();
            Position2D? posicao = SeletorPulverizacaoTransistorVeiculoGuia.ModeloAplicacaoControladorVeiculoGuia.Sensores.Posicao;
            if (posicao == null) return;
            bufferPosicoes.Add(posicao.Value);
            PositionsToDrawList = new ObservableCollection<Position2D>(bufferPosicoes);
        }
    }
}
