using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Serilog;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Runs clean-up work whose failure must not hide the outcome it follows (TabularCubeProcessor's server clean-up):
    /// an exception of the task is logged, and the returned task completes without it.
    /// </summary>
    internal static class TaskLoggingExtensions
    {
        public static Task HandleExceptionsWithLogHelper(Task task) =>
            task.ContinueWith(t =>
            {
                if (t.Exception != null)
                {
                    Log.Warning(t.Exception.GetBaseException(), "Background clean-up failed");
                }
            }, TaskScheduler.Default);
    }

    internal static class BatchExtensions
    {
        /// <summary>
        /// The items in consecutive groups of the given size; the last group holds what is left.
        /// </summary>
        public static IEnumerable<IReadOnlyList<T>> Batch<T>(this IEnumerable<T> source, int size)
        {
            var batch = new List<T>(size);
            foreach (var item in source)
            {
                batch.Add(item);
                if (batch.Count == size)
                {
                    yield return batch;
                    batch = new List<T>(size);
                }
            }

            if (batch.Count > 0)
            {
                yield return batch;
            }
        }
    }
}
