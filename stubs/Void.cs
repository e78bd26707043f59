// Stand-in for the host framework's Void: the result type of screens that return nothing.
namespace Solribex
{
    public sealed class Void
    {
        public static readonly Void Value = new Void();

        private Void()
        {
        }
    }
}
