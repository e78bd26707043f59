using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Aplicacao.Pulverizacao.Sprayer.Core.ViewModel.AplicativoSprayer.Util
{
    /// <summary>
    /// Legend that draws every item of a map layer the same way: filled with one colour and
    /// outlined with one paint.
    /// </summary>
    public class LegendaFixa : LegendWithPaint
    {
        public LegendaFixa(Color cor, Paint paint)
        {
            Cor = cor;
            Paint = paint;
        }

        public Color Cor { get; }

        public Paint Paint { get; }
    }
}
