/*
 * Builds the summary for a scheduled event in three parts: the shared resource properties, a
 * Duration category, and a Publication options category. Duration holds the time zone, start and
 * end, while Publication options holds the publication time and the recurrence rows. Each section
 * is an iterator, so the time-zone lookup and the date conversions run only when the node sequence
 * is enumerated. Recurrence rows come from dispatching the event's recurrence variant to one of
 * six per-pattern methods that share the Frequency and Every row helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ScheduledEvents;
using GarmeFen.Resources.Events;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Events
{
	[ImplementationFor(typeof(ScheduledEvent))]
	public class ScheduledEventSummaryBuilder : ResourceSummaryBuilder<ScheduledEvent>
	{
		private readonly IResourcePropertiesSummaryBuilder _propertiesBuilder;
		private readonly IResourceNodeFactory _resourceNodeFactory;
		private readonly ITimeZoneProvider _timeZoneProvider;

		public ScheduledEventSummaryBuilder(IResourcePropertiesSummaryBuilder propertiesBuilder, IResourceNodeFactory resourceNodeFactory, ITimeZoneProvider timeZoneProvider)
		{
			_propertiesBuilder = propertiesBuilder;
			_resourceNodeFactory = resourceNodeFactory;
			_timeZoneProvider = timeZoneProvider;
		}

		protected override IResourceNode Build(ScheduledEvent item, ISummaryResourceProvider resourceProvider)
		{
			return _resourceNodeFactory.Create(item, ResourceSummary(item));
		}

		private IEnumerable<ISummaryNode> ResourceSummary(ScheduledEvent item)
		{
			foreach(var node in _propertiesBuilder.Build(item.Properties))
				yield return node;

			yield return new CategoryNode(ScheduledEventText.Label_Duration, DurationSummary(item));
			yield return new CategoryNode(ScheduledEventText.Label_PublicationOptions, OptionSummary(item));
		}
		private IEnumerable<ISummaryNode> DurationSummary(ScheduledEvent item)
		{
			// First throws InvalidOperationException when no provided zone has a TZDB id equal to
			// the event's zone id; otherwise the row shows the matching zone's BCL display name.
			yield return new PropertyRowNode(
				UserControlText.Label_TimeZone,
				new ValueNode(_timeZoneProvider.TimeZones.First(zone => zone.Tzdb.Id == item.TimeZone.Id).Bcl.DisplayName));
			// InZoneLeniently shifts a local time that falls in a daylight-saving gap forward and
			// maps an ambiguous one to its earlier occurrence, so the conversion to UTC does not
			// throw on either case.
			yield return new PropertyRowNode(
				UserControlText.Label_StartDate,
				new DateTimeNode(item.StartDateTime.InZoneLeniently(item.TimeZone).ToDateTimeUtc(),DateTimeFormat.ShortDateShortTime));
			// The end row depends on the range kind: a fixed label, the occurrence count in a
			// template (a count of 10 is passed as 10 to FormatWith), or the end date at 23:59
			// local time converted to UTC. EndByDate assumes EndDate is set, and any other enum
			// value throws.
			yield return new PropertyRowNode(
				UserControlText.Label_EndDate,
				item.RecurrenceRange switch{
					RecurrenceRange.NoEndDate => new ValueNode(ScheduledEventText.Label_NoEndDate),
					RecurrenceRange.OccurrenceCount => new ValueNode(ScheduledEventText.Label_NOccurrences.FormatWith(item.OccurrenceCount)),
					RecurrenceRange.EndByDate => new DateTimeNode(
						item.EndDate!.At(new NodaTime.LocalTime(23, 59)).InZoneLeniently(item.TimeZone).ToDateTimeUtc(),
						DateTimeFormat.ShortDateShortTime),
					_ => throw new ArgumentOutOfRangeException()
		});
		}
		private static IEnumerable<ISummaryNode> OptionSummary(ScheduledEvent item)
		{
			// The publication time is the same instant as the start date, shown with the short
			// time format only.
			yield return new PropertyRowNode(
				UserControlText.Label_PublicationTime,
				new DateTimeNode(item.StartDateTime.InZoneLeniently(item.TimeZone).ToDateTimeUtc(), DateTimeFormat.ShortTime));

			foreach (var recurrence in RecurrenceSummary(item.RecurrenceEvent))
				yield return recurrence;
		}

		/// <summary>
		/// Each handler takes a different recurrence subtype, and the handler picked for this
		/// event's variant supplies the rows appended after the publication time.
		/// </summary>
		private static IEnumerable<ISummaryNode> RecurrenceSummary(RecurrenceEvent recurrence) => recurrence
			.Match(DailySummary,
				WeeklySummary,
				WeeklyMonthlySummary,
				NDayNMonthSummary,
				WeeklyYearlySummary,
				YearlySummary);

		/// <summary>
		/// EveryWeekday wins over EveryNDays: when it is set, the interval row shows the weekday
		/// label and the day count is ignored.
		/// </summary>
		private static IEnumerable<ISummaryNode> DailySummary(DailyRecurrenceEvent recurrence)
		{
			yield return Frequency(ScheduledEventText.Label_Daily);

			yield return Every(
				recurrence.EveryWeekday 
						? ScheduledEventText.Label_Weekday
						: ScheduledEventText.Label_NDays.FormatWith(recurrence.EveryNDays));
		}

		private static IEnumerable<ISummaryNode> WeeklySummary(WeeklyRecurrenceEvent recurrence)
		{
			yield return Frequency(ScheduledEventText.Label_Weekly);

			yield return Every(ScheduledEventText.Label_NWeeks.FormatWith(recurrence.EveryNWeeks));

			// Each selected weekday becomes an inline list item keyed by its enum name and
			// labelled with its localized name.
			yield return new PropertyRowNode(
				ScheduledEventText.Label_On,
				new InlineListNode(false, recurrence.GetWeekdays()
					.Select(d=> new IdentifiedNode(d.ToString(), new ValueNode(d.GetLocalized())))));
		}

		private static IEnumerable<ISummaryNode> WeeklyMonthlySummary(WeeklyMonthlyRecurrenceEvent recurrence)
		{
			yield return Frequency(ScheduledEventText.Label_Monthly);

			yield return Every(ScheduledEventText.Label_NMonths.FormatWith(recurrence.MonthPeriodicity));

			yield return new PropertyRowNode(
				ScheduledEventText.Label_WeekOfMonth,
				new ValueNode(recurrence.WeekOfMonth.GetLocalized()));

			yield return new PropertyRowNode(
				ScheduledEventText.Label_DayOfWeek,
				new ValueNode(
					recurrence.Weekdays.GetLocalized()));
		}
		private static IEnumerable<ISummaryNode> NDayNMonthSummary(NDayNMonthlyRecurrenceEvent recurrence)
		{
			yield return Frequency(ScheduledEventText.Label_Monthly);

			yield return Every(ScheduledEventText.Label_NMonths.FormatWith(recurrence.MonthPeriodicity));

			yield return new PropertyRowNode(ScheduledEventText.Label_DayOfMonth,
				new ValueNode(recurrence.DayNumber.ToString()));
		}

		private static IEnumerable<ISummaryNode> WeeklyYearlySummary(WeeklyYearlyRecurrenceEvent recurrence)
		{
			yield return Frequency(ScheduledEventText.Label_Yearly);

			// The yearly patterns put the localized month name in the Every row by casting the
			// stored month number to the Month enum.
			yield return Every(((Month)recurrence.Month).GetLocalized());

			yield return new PropertyRowNode(ScheduledEventText.Label_WeekOfMonth, new ValueNode(recurrence.WeekOfMonth.GetLocalized()));

			yield return new PropertyRowNode(ScheduledEventText.Label_DayOfWeek, new ValueNode(recurrence.Weekdays.GetLocalized()));
		}

		private static IEnumerable<ISummaryNode> YearlySummary(DatedYearlyRecurrenceEvent recurrence)
		{
			yield return Frequency(ScheduledEventText.Label_Yearly);

			yield return Every(((Month)recurrence.Month).GetLocalized());

			yield return new PropertyRowNode(
				ScheduledEventText.Label_DayOfMonth, 
				new ValueNode(recurrence.Day.ToString()));
		}
		/// <summary>
		/// Frequency and Every build the two rows that each recurrence summary starts with.
		/// </summary>
		private static ISummaryNode Frequency(string period) => new PropertyRowNode(UserControlText.Label_Frequency, new ValueNode(period));

		private static ISummaryNode Every(string period) => new PropertyRowNode(ScheduledEventText.Label_Every, new ValueNode(period));
	}
}
