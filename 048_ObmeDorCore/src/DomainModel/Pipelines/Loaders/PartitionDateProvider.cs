using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.FeatureSwitching;
using ObmeDor.Core.Date.DateFormatters;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	/// <summary>
	/// Determines the historic time boundaries of a partition, based on the partition period
	/// </summary>
	[SingleInstance(As = [typeof(IPartitionDateProvider)])]
	public class PartitionDateProvider : IPartitionDateProvider
	{
		/// <summary>
		/// Calculates the active partitions for the last load "this-time" that was performed.
		/// For example: this-time performed on a Thursday afternoon, with partition configuration for monthly partitions off 3
		/// Results in 3 active partitions for:
		/// * Month prior to early last month -> early last month
		/// * Early last month -> early this month
		/// * Early this month(earlier than this-time) -> this-time
		/// </summary>
		/// <param name="partitionConfiguration">Configuration for defining partitions</param>
		/// <param name="timestamp">The timestamp of last run to base the active partitions from</param>
		/// <returns>A list of partitions to load for the period</returns>
		public IReadOnlyList<PartitionDefinition> CalculatePartitions(PartitionConfiguration partitionConfiguration, DateTime timestamp)
		{
			// Every partition is measured back from the end of the period holding the timestamp,
			// so all boundaries fall on whole days, months or years.
			var aligned = AlignToPartitionEnd(partitionConfiguration, timestamp);

			// Offset 0 is the newest partition. Reverse puts the list oldest first, and zero
			// active partitions gives an empty list.
			return Enumerable.Range(0, partitionConfiguration.ActivePartitions)
				.Select(offset => CalculatePartitionPeriod(partitionConfiguration, aligned, offset))
				.NotNull()
				.Reverse()
				.ToArray();
		}

		/// <summary>
		/// Calculates the first partition to load between historic this-time as start, and to the timestamp
		/// </summary>
		/// <param name="partitionConfiguration">Configuration for defining partitions</param>
		/// <param name="timestamp">The timestamp of last run to base the active partitions from</param>
		/// <returns>The first partition not included in the active partitions</returns>
		public PartitionDefinition CalculateFirstHistoricPartition(
			PartitionConfiguration partitionConfiguration,
			DateTime timestamp)
		{
			var aligned = AlignToPartitionEnd(partitionConfiguration, timestamp);

			// Offset ActivePartitions is the partition just older than the oldest active one, so
			// its End equals that partition's Start.
			return CalculatePartitionPeriod(partitionConfiguration, aligned, partitionConfiguration.ActivePartitions);
		}

		/// <summary>
		/// Create a partition definition that would have preceded the given partition if the historical table was recreated
		/// for the configured active partition count.
		/// </summary>
		public PartitionDefinition CalculatePrecedingPartition(
			PartitionConfiguration configuration,
			PartitionDefinition definition)
		{
			// The new partition is placed before Start, so without a start there is nothing to
			// measure back from.
			if (!definition.Start.HasValue)
			{
				throw new ArgumentException("Cannot precede a partition with no start date");
			}
			var start = definition.Start.GetValueOrDefault();
			// The new range is PartitionSize periods long and ends where the given partition
			// starts. Monthly, size 2, Start 1 March gives 1 January to 1 March.
			return configuration.PartitionPeriod switch
			{
				PartitionPeriod.Day => definition with
				{
					Start = start.AddDays(-configuration.PartitionSize),
					End = start,
				},
				PartitionPeriod.Month => definition with
				{
					Start = start.AddMonths(-configuration.PartitionSize),
					End = start,
				},
				PartitionPeriod.Year => definition with
				{
					Start = start.AddYears(-configuration.PartitionSize),
					End = start,
				},
				_ => throw new ArgumentOutOfRangeException("PartitionPeriod"),
			};
		}

		/// <summary>
		/// Uses PureCalendarDateFormatter(DayOfWeek.Sunday) for the year, month and day taken from
		/// each timestamp.
		/// </summary>
		private readonly ObmeDor.Core.Date.DateFormatters.IConventionalDateFormatter _formatter =
			new PureCalendarDateFormatter(DayOfWeek.Sunday);

		private DateTime AlignToPartitionEnd(PartitionConfiguration partitionConfiguration, DateTime time)
		{
			// Only the date is kept, so any time of day aligns to the same boundary.
			var localDate = NodaTime.LocalDateTime.FromDateTime(time).Date;
			// Gives the exclusive end of the period holding the date. Day: 14 May 10:00 gives 15
			// May. Month: 14 May gives 1 June. Year with a March start: 14 May 2024 gives 1 March
			// 2025.
			return partitionConfiguration.PartitionPeriod switch
			{
				PartitionPeriod.Day => new DateTime(_formatter.GetYear(localDate), _formatter.GetMonthOfYear(localDate), _formatter.GetDayOfMonth(localDate)).AddDays(1),
				PartitionPeriod.Month => new DateTime(_formatter.GetYear(localDate), _formatter.GetMonthOfYear(localDate), 1).AddMonths(1),
				PartitionPeriod.Year => AlignToYear(ToMonthOffset(partitionConfiguration), localDate).AddYears(1),
				_ => throw new ArgumentOutOfRangeException("StartOfYear"),
			};
		}

		/// <summary>
		/// When the year start month is later than the date's month, the date still falls in the
		/// year that began last calendar year. A July start with 14 May 2024 gives 1 July 2023.
		/// </summary>
		private DateTime AlignToYear(int monthOffset, NodaTime.LocalDate localDate) =>
			new(
				_formatter.GetYear(localDate) - (monthOffset > localDate.Month ? 1 : 0),
				monthOffset,
				1);

		private static PartitionDefinition? CalculatePartitionPeriod(
			PartitionConfiguration partitionConfiguration,
			DateTime referencePartitionEnd,
			int relativeOffset)
		{
			var (columnName, _, partitionSize, partitionPeriod, _, _) =
				partitionConfiguration;

			DateTime OffsetTime(DateTime dt, int offset)
				=> partitionPeriod switch
				{
					PartitionPeriod.Day => dt.AddDays(offset),
					PartitionPeriod.Month => dt.AddMonths(offset),
					PartitionPeriod.Year => dt.AddYears(offset),
					_ => throw new ArgumentOutOfRangeException(),
				};

			// Start is (offset + 1) partition sizes before the aligned end. Monthly, size 1,
			// aligned end 1 June: offset 0 gives 1 May and offset 1 gives 1 April.
			var start = OffsetTime(
				referencePartitionEnd,
				((-relativeOffset - 1) * partitionSize));

			// With the switch off, the newest partition has no End, so rows dated after the
			// aligned end still go into it. With the switch on, it ends at the aligned end.
			var end = relativeOffset == 0 && !ModellerCoreSwitch.PartitioningSkipsFutureData.Enabled
				? default(DateTime?)
				: OffsetTime(referencePartitionEnd, -relativeOffset * partitionSize);
			return new PartitionDefinition(
				columnName, start, end, partitionSize != 1);
		}

		/// <summary>
		/// Month number 1 to 12 used as the first month of a partitioning year.
		/// </summary>
		private static int ToMonthOffset(PartitionConfiguration partitionConfiguration) =>
			partitionConfiguration.StartOfYear switch
			{
				PartitioningStartOfYear.January => 1,
				PartitioningStartOfYear.February => 2,
				PartitioningStartOfYear.March => 3,
				PartitioningStartOfYear.April => 4,
				PartitioningStartOfYear.May => 5,
				PartitioningStartOfYear.June => 6,
				PartitioningStartOfYear.July => 7,
				PartitioningStartOfYear.August => 8,
				PartitioningStartOfYear.September => 9,
				PartitioningStartOfYear.October => 10,
				PartitioningStartOfYear.November => 11,
				PartitioningStartOfYear.December => 12,
				_ => throw new ArgumentOutOfRangeException("StartOfYear"),
			};
	}
}
