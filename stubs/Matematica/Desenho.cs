// Stand-in for the host platform's drawing types (Solribex.Mathematics.Model.Drawing): colours,
// a paint (stroke width, colour, fill) and the base of a legend drawn with a paint.
namespace Solribex.Mathematics.Model.Drawing
{
    /// <summary>An ARGB colour.</summary>
    public readonly struct Color
    {
        public Color(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        /// <summary>An opaque colour.</summary>
        public static Color FromArgb(byte r, byte g, byte b) => new Color(255, r, g, b);
    }

    public static class Colors
    {
        public static Color Black { get; } = new Color(255, 0, 0, 0);
    }

    public sealed class Paint
    {
        public Paint(float espessura, Color cor, bool preencher)
        {
            Espessura = espessura;
            Cor = cor;
            Preencher = preencher;
        }

        public float Espessura { get; }

        public Color Cor { get; }

        public bool Preencher { get; }
    }

    /// <summary>What a map layer's legend is: a legend whose items are drawn with a paint.</summary>
    public abstract class LegendWithPaint
    {
    }
}
