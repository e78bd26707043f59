// Stand-in for the host framework's task extensions (Solribex.Presentation.View): WithSync
// resumes on the caller's context, NoSync on any thread.
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    public static class TaskExtensions
    {
        public static ConfiguredTaskAwaitable WithSync(this Task task) => task.ConfigureAwait(true);

        public static ConfiguredTaskAwaitable<T> WithSync<T>(this Task<T> task) => task.ConfigureAwait(true);

        public static ConfiguredTaskAwaitable NoSync(this Task task) => task.ConfigureAwait(false);

        public static ConfiguredTaskAwaitable<T> NoSync<T>(this Task<T> task) => task.ConfigureAwait(false);
    }
}
