using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Threading
{
    public static class TaskCompletionExtensions
    {
        /// <summary>
        /// Completes with the task itself once it has finished, whether it ran to completion, faulted or was
        /// cancelled; it never faults itself.
        /// </summary>
        public static Task<Task> Completion(this Task task)
            => task.ContinueWith(finished => finished, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);

        /// <summary>
        /// Completes with every task's result, in order, once all have completed.
        /// </summary>
        public static Task<T[]> All<T>(this IEnumerable<Task<T>> tasks) => Task.WhenAll(tasks.ToArray());
    }
}
