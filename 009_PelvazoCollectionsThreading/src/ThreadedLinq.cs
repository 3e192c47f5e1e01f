/*
 * Runs actions over a sequence with Parallel.ForEach, sharing an IParallelContext that supplies
 * the ParallelOptions and a cancellation source. An exception from any action is collected and
 * cancels the source. Iterations that start after that call Stop instead of running. Once the loop
 * ends, all collected exceptions are thrown together. ExecuteParallel first splits the data
 * round-robin into a fixed number of lists and hands each list to one action call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelvazo.Threading;

namespace Pelvazo.Collections.Threading
{
    public static class ThreadedLinq
    {
        public static ParallelLoopResult ExecuteInParallel<T>(IEnumerable<T> parameters, Action<T, IParallelContext> action, IParallelContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context), "Parallel execution context can not be null.");
            }
            if (context.Options == null)
            {
                throw new InvalidOperationException("Parallel options must be set for parallel execution.");
            }
            // Preparing the queue which will hold the results
            var exceptions = new ConcurrentQueue<Exception>();

            // Now processing the tasks
            var result = Parallel.ForEach(parameters, context.Options, 
                (col, pls) =>
                {
                    // No exceptions - OK to execute another task
                    try
                    {
                        // First checking if already not cancelled
                        if (context.Source.IsCancellationRequested)
                        {
                            // No need to do anything - breaking                        
                            pls.Stop();
                        }
                        else
                        {
                            // Cancellation is checked only before an action starts, so actions
                            // already running when another one fails run to completion unless they
                            // watch the context themselves.
                            action(col, context);
                        }
                    }
                    catch (Exception e)
                    {
                        //// Enqueueing another exception
                        exceptions.Enqueue(e);
                        //// Signaling to stop other tasks
                        context.Source.Cancel(false);
                    }
                });
            // Checking if any exceptions were registered
            if (exceptions.Count > 0)
            {
                // Re-throwing with all the exceptions

                throw new AggregateException(exceptions);
            }
            
            // Reached only when no action threw; IsCompleted is false if a cancellation made the
            // loop call Stop.
            return result;
        }

        public static ParallelLoopResult ExecuteParallel<T>(IEnumerable<T> enumerable, int numThreads, Action<IEnumerable<T>> action, IParallelContext context)
        {
            // The whole sequence is enumerated into partitions here, before any action runs.
            var parameters = PartitionDataWithRoundRobin(enumerable, numThreads);
            return ExecuteInParallel(parameters, (p, ctx) => action(p), context);
        }

        private static IEnumerable<IList<T>> PartitionDataWithRoundRobin<T>(IEnumerable<T> enumerable, int numberPartitions)
        {
            var partitionedData = InitializePartitionList<T>(numberPartitions);

            var idx = 0;
            foreach (var data in enumerable)
            {
                // Example: seven items with three partitions go to indexes 0,1,2,0,1,2,0, giving
                // lists of sizes 3, 2 and 2. With more partitions than items, some lists stay
                // empty and are still passed to the action. A zero count throws
                // DivideByZeroException on the first item.
                var roundRobinPartition = idx % numberPartitions;
                partitionedData[roundRobinPartition].Add(data);
                idx++;
            }

            return partitionedData;
        }

        private static List<T>[] InitializePartitionList<T>(int numberPartitions)
        {
            var partitionedData = new List<T>[numberPartitions];
            for (var i = 0; i < numberPartitions; i++)
            {
                partitionedData[i] = new List<T>();
            }
            return partitionedData;
        }
    }
}
