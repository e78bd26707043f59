// Stand-in for the host platform's dimension types (Solribex.Mathematics.Model.Dimensions): a
// length in metres and a speed in kilometres per hour, each a plain value.
using System;

namespace Solribex.Mathematics.Model.Dimensions.Length
{
    /// <summary>A length in metres. Two lengths are equal when their values are.</summary>
    public readonly struct Metre : IEquatable<Metre>
    {
        public Metre(float value) => Value = value;

        public float Value { get; }

        public bool Equals(Metre outro) => Value.Equals(outro.Value);

        public override bool Equals(object obj) => obj is Metre outro && Equals(outro);

        public override int GetHashCode() => Value.GetHashCode();

        public static bool operator ==(Metre a, Metre b) => a.Equals(b);

        public static bool operator !=(Metre a, Metre b) => !a.Equals(b);
    }
}

namespace Solribex.Mathematics.Model.Dimensions.Speed
{
    /// <summary>A speed in kilometres per hour.</summary>
    public readonly struct KilometrePerHour
    {
        public KilometrePerHour(float value) => Value = value;

        public float Value { get; }
    }
}

namespace Solribex.Mathematics.Model.Dimensions.Angle
{
    /// <summary>An angle in degrees.</summary>
    public readonly struct Degree
    {
        public Degree(float value) => Value = value;

        public float Value { get; }
    }
}
