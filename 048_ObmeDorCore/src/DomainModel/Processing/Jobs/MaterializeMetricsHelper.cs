/*
 * Turns materialize timings into a row count and a rows-per-second rate, for one load or for
 * partition loads whose rows and durations are summed first; both paths share one rate
 * calculation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public static class MaterializeMetricsHelper
    {
        public static (long rowsCopied, long rowsPerSecond) CalculateSingleMetrics(MaterializeInfo materializeInfo)
        {
            return (materializeInfo.RowsCopied, CalculateRowsPerSecond(materializeInfo.RowsCopied, materializeInfo.TimeTaken));
        }

        public static (long rowsCopied, long rowsPerSecond) CalculatePartitionMetrics(IReadOnlyList<PartitionLoadInfo> partitions)
        {
            // Durations are added together, not taken as wall time; an empty list gives 0 rows and
            // a rate of 0.
            var totalTimeTaken = partitions.Aggregate(TimeSpan.Zero, (total, partition) => total + partition.MaterializeInfo.TimeTaken);
            var totalRowsCopied = partitions.Sum(partition => partition.MaterializeInfo.RowsCopied);
            var rowsPerSecond = CalculateRowsPerSecond(totalRowsCopied, totalTimeTaken);

            return (totalRowsCopied, rowsPerSecond);
        }

        private static long CalculateRowsPerSecond(long rowsCopied, TimeSpan timeTaken)
        {
            if (rowsCopied == 0)
            {
                return 0;
            }

            var totalMilliseconds = timeTaken.TotalMilliseconds;
            // A zero duration counts as 1 ms, so 10 rows in 0 ms gives 10000.
            if (totalMilliseconds == 0)
            {
                totalMilliseconds = 1;
            }

            // Example: 5000 rows in 2500 ms gives 5000 * 1000 / 2500 = 2000, rounded to the
            // nearest whole number.
            return Convert.ToInt64(rowsCopied * 1000L / totalMilliseconds);
        }
    }
}
