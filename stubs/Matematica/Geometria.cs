// Stand-in for the host platform's geometry types (Solribex.Mathematics.Model.Geometry and
// .Geographic): a plane point, a geographic position and a geographic polygon.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>A point on the plane. Two points are equal when both coordinates are.</summary>
    public readonly struct Point2D : IEquatable<Point2D>
    {
        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        public bool Equals(Point2D outro) => X.Equals(outro.X) && Y.Equals(outro.Y);

        public override bool Equals(object obj) => obj is Point2D outro && Equals(outro);

        public override int GetHashCode() => HashCode.Combine(X, Y);
    }
}

namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>A position on the earth, in degrees.</summary>
    public readonly struct Position2D
    {
        public Position2D(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    /// <summary>A polygon on the earth: its vertices in order.</summary>
    public sealed class GeoPolygon2D
    {
        public GeoPolygon2D(IEnumerable<Position2D> vertices)
        {
            Vertices = (vertices ?? throw new ArgumentNullException(nameof(vertices))).ToArray();
        }

        public IReadOnlyList<Position2D> Vertices { get; }
    }
}
