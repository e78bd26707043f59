// Stand-in for the host platform's map layers (Solribex.Mathematics.Model.GeoMapping): a map of
// shapes of one kind; a polygon shape holds geographic polygons.
using System;
using System.Collections.Generic;
using Solribex.Mathematics.Model.Geographic;

namespace Solribex.Mathematics.Model.GeoMapping
{
    public enum ShapeType
    {
        Polygon
    }

    /// <summary>One drawable item of a map.</summary>
    public abstract class Shape
    {
    }

    public sealed class PolygonShape : Shape
    {
        public List<GeoPolygon2D> Polygons { get; } = new List<GeoPolygon2D>();
    }

    /// <summary>A map layer. NewShape makes an empty shape of the map's kind; it is not added to Shapes.</summary>
    public sealed class ShapeMap
    {
        private readonly ShapeType tipo;

        public ShapeMap(ShapeType tipo) => this.tipo = tipo;

        public List<Shape> Shapes { get; } = new List<Shape>();

        public Shape NewShape()
        {
            switch (tipo)
            {
                case ShapeType.Polygon:
                    return new PolygonShape();
                default:
                    throw new NotSupportedException($"Tipo de forma nao suportado: {tipo}");
            }
        }
    }
}
