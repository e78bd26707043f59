// Stand-in for the host framework's argument checks (Solribex.Validation).
using System;

namespace Solribex.Validation
{
    public static class Requires
    {
        public static void NotNull(object value, string name)
        {
            if (value == null) throw new ArgumentNullException(name);
        }
    }
}
