// Stand-in for the host platform's user session (Solribex.Aplicacao.Login.Aplicacao.Login): the
// logged-in user's work plan, whose maps are the shapes drawn under the vehicle.
using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Mathematics.Model.GeoMapping;

namespace Solribex.Aplicacao.Login.Aplicacao.Login
{
    public sealed class SessaoUsuario
    {
        public SessaoUsuario(PlanejamentoTrabalho planejamentoTrabalho)
        {
            PlanejamentoTrabalho = planejamentoTrabalho ?? throw new ArgumentNullException(nameof(planejamentoTrabalho));
        }

        public PlanejamentoTrabalho PlanejamentoTrabalho { get; }
    }

    public sealed class PlanejamentoTrabalho
    {
        public PlanejamentoTrabalho(IEnumerable<MapaPlanejamentoTrabalho> mapasPlanejamentoTrabalho)
        {
            MapasPlanejamentoTrabalho = (mapasPlanejamentoTrabalho ?? throw new ArgumentNullException(nameof(mapasPlanejamentoTrabalho))).ToArray();
        }

        public IReadOnlyList<MapaPlanejamentoTrabalho> MapasPlanejamentoTrabalho { get; }
    }

    /// <summary>One map of the plan; Mapa is null for an entry that has no map.</summary>
    public sealed class MapaPlanejamentoTrabalho
    {
        public MapaPlanejamentoTrabalho(ShapeMap mapa) => Mapa = mapa;

        public ShapeMap Mapa { get; }
    }
}
