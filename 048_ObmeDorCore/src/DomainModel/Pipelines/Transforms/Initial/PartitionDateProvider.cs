/*
 * Computes date-range partitions from a configuration and a timestamp. The timestamp is first cut
 * back to the start of its day, month or year. Each partition then covers one period, and its End
 * is the start of the next period, so neighbouring partitions share a boundary.
 * CalculatePartitions lists the active partitions oldest first. CalculateFirstHistoricPartition
 * gives the partition just older than the oldest active one. CalculatePrecedingPartition moves any
 * definition back by one period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Date.DateFormatters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public class PartitionDateProvider : IPartitionDateProvider
    {
        public IReadOnlyList<PartitionDefinition> CalculatePartitions(
            PartitionConfiguration partitionConfiguration,
            DateTime timestamp)
        {
            // Example: Month period, ActivePartitions 3 and a mid-March timestamp align to March
            // 1. Indices 0, 1 and 2 give March–April, February–March and January–February.
            var aligned = AlignToPartition(partitionConfiguration, timestamp);

            // A count of 0 gives an empty list, and a negative count makes Enumerable.Range throw
            // ArgumentOutOfRangeException.
            var partitions = Enumerable
                .Range(0, partitionConfiguration.ActivePartitions)
                .Select(index => CalculatePartitionPeriod(partitionConfiguration, aligned, index))
                .Reverse() // Reverse here so the oldest is first.
                .ToList();

            return partitions;
        }

        public PartitionDefinition CalculateFirstHistoricPartition(
            PartitionConfiguration partitionConfiguration,
            DateTime timestamp)
        {
            var aligned = AlignToPartition(partitionConfiguration, timestamp);

            // The index equals ActivePartitions, one step past the oldest active index. In the
            // March example with 3 active partitions this gives December–January.
            return CalculatePartitionPeriod(partitionConfiguration, aligned,
                partitionConfiguration.ActivePartitions);
        }

        public PartitionDefinition CalculatePrecedingPartition(PartitionConfiguration configuration,
            PartitionDefinition definition)
        {
            // The column name is discarded here, but the with expression below keeps it unchanged.
            var (_, start, end) = definition;

            // A null Start stays null through ?. while End always moves, so an open-ended start
            // stays open. AddMonths and AddYears clamp to the last valid day, so only
            // first-of-period values shift exactly.
            return configuration.PartitionPeriod switch
            {
                PartitionPeriod.Day => definition with
                                       {
                                           Start = start?.AddDays(-1),
                                           End = end.AddDays(-1)
                                       },
                PartitionPeriod.Month => definition with
                                         {
                                             Start = start?.AddMonths(-1), End = end.AddMonths(-1)
                                         },
                PartitionPeriod.Year => definition with
                                        {
                                            Start = start?.AddYears(-1), End = end.AddYears(-1)
                                        },
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Only its year, month and day getters are used here.
        /// </summary>
        private readonly IConventionalDateFormatter _formatter = new PureCalendarDateFormatter(DayOfWeek.Sunday);

        private DateTime AlignToPartition(PartitionConfiguration partitionConfiguration, DateTime time)
        {
            // LocalDateTime.FromDateTime takes the wall-clock value whatever the DateTime's Kind,
            // and .Date removes the time of day. The aligned result therefore has Kind
            // Unspecified.
            var localDate = NodaTime.LocalDateTime.FromDateTime(time).Date;

            switch (partitionConfiguration.PartitionPeriod)
            {
                case PartitionPeriod.Day:
                    return new DateTime(_formatter.GetYear(localDate), _formatter.GetMonthOfYear(localDate),
                                        _formatter.GetDayOfMonth(localDate));
                case PartitionPeriod.Month:
                    return new DateTime(_formatter.GetYear(localDate), _formatter.GetMonthOfYear(localDate), 1);
                case PartitionPeriod.Year:
                    return new DateTime(_formatter.GetYear(localDate), 1, 1);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Index 0 is the period that starts at the aligned timestamp, and each higher index goes
        /// back one more period. Start is never null for partitions built here.
        /// </summary>
        private static PartitionDefinition CalculatePartitionPeriod(
            PartitionConfiguration partitionConfiguration,
            DateTime timestamp,
            int index)
        {
            PartitionDefinition partition;

            switch(partitionConfiguration.PartitionPeriod)
            {
                case PartitionPeriod.Day:
                    partition = new PartitionDefinition(
                        partitionConfiguration.PartitionColumnName,
                        timestamp.AddDays(-index),
                        timestamp.AddDays(-index + 1));
                    break;
                case PartitionPeriod.Month:
                    partition = new PartitionDefinition(
                        partitionConfiguration.PartitionColumnName,
                        timestamp.AddMonths(-index),
                        timestamp.AddMonths(-index + 1));
                    break;
                case PartitionPeriod.Year:
                    partition = new PartitionDefinition(
                        partitionConfiguration.PartitionColumnName,
                        timestamp.AddYears(-index),
                        timestamp.AddYears(-index + 1));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return partition;
        }
    }

    /// <summary>
    /// Start is nullable so that a definition can have no lower bound.
    /// </summary>
    public record PartitionDefinition(string ColumnName, DateTime? Start, DateTime End);
}
