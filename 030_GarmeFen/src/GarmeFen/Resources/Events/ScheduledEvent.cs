/*
 * Defines a time-based event resource with a start, an end date, a recurrence pattern and a time
 * zone. ApplyDefaults fills a new event from the organization's default time zone, starting today
 * at 09:00 with a daily recurrence and no end date. Validate rejects an end before the start and
 * weekly recurrences with no days selected. The zone object is excluded from XML and is carried
 * through its id string instead.
 */
using System;
using System.Xml.Serialization;
using NodaTime;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Resources.Events
{
    [Serializable, ResourceTypeInfo(typeof (ScheduledEventTypeInfo))]
    public class ScheduledEvent : PelvazoEvent
    {
        public const string ScheduledConditionTypeName = "ScheduledEvent";

        [XmlIgnore]
        public DateTimeZone TimeZone { get; set; }

        public LocalDateTime StartDateTime { get; set; }

        public LocalDate EndDate { get; set; }

        /// <summary>
        /// Uses 23:59 on the end date, so runs on that day still count, e.g. a 09:00 start on the
        /// end date falls before it.
        /// </summary>
        [XmlIgnore]
        public LocalDateTime EndDateTime => EndDate.At(new LocalTime(23, 59));

        public int OccurrenceCount { get; set; }
        public RecurrenceRange RecurrenceRange { get; set; }
        public RecurrenceEvent RecurrenceEvent { get; set; }

        public override void ApplyDefaults(IOrganizationScopedProfile userProfile, object args)
        {
            base.ApplyDefaults(userProfile, args);
            // Reads the organization's default time zone setting, using an empty organization id
            // when there is no profile; an unknown id yields a null zone.
            TimeZone = DateTimeZoneProviders.Tzdb.GetZoneOrNull(StaticSettingFactory.GetOrgSetting<DefaultTimeZone>(userProfile?.Organization.Id ?? OrganizationId.Empty));
            // Today's date in that zone, at 09:00 local time.
            StartDateTime = SystemClock.Instance.GetCurrentInstant().InZone(TimeZone).Date.At(new LocalTime(9, 0));
            EndDate = StartDateTime.Date;
            RecurrenceRange = RecurrenceRange.NoEndDate;
            RecurrenceEvent = new DailyRecurrenceEvent(false, 1);
        }

        public override void Validate()
        {
            base.Validate();

            // Only checked when the range ends by a date; e.g. a start at 09:00 the day after
            // EndDate is later than that date's 23:59 and is rejected.
            if (RecurrenceRange == RecurrenceRange.EndByDate && StartDateTime > EndDateTime)
            {
                throw new InvalidResourceStateException("End date cannot be earlier than the start date", EventsText.Message_InvalidEndDate);
            }
            // Weekly events are cast to WeeklyRecurrenceEvent, and zero RecurrenceDays means no
            // weekday is selected.
            if (RecurrenceEvent.RecurrenceType == RecurrenceType.Weekly && ((WeeklyRecurrenceEvent)RecurrenceEvent).RecurrenceDays == 0)
            {
                throw new InvalidResourceStateException("No days selected for weekly recurrence event", EventsText.Message_InvalidWeekdays);
            }
        }

        public override bool CanEvaluate
        {
            get { return true; }
        }

        public override ConditionBehavior Behavior
        {
            get { return ConditionBehavior.Time; }
        }

        /// <summary>
        /// Converts a 24-hour value to 12-hour form: 0 becomes 12, 1 to 12 stay as they are, and
        /// larger values wrap, e.g. 15 gives 3.
        /// </summary>
        public static int Get12HoursValue(int hours24Value)
        {
            if (hours24Value == 0)
            {
                return 12;
            }
            if (hours24Value <= 12)
            {
                return hours24Value;
            }
            return hours24Value % 12;
        }

        #region Backward compatibility serialization support

        /// <summary>
        /// Carries TimeZone through XML as its id; setting an id unknown to the time zone database
        /// leaves TimeZone null.
        /// </summary>
        public string TimeZoneId
        {
            [ForXmlSerializationOnly]
            get { return TimeZone?.Id; }
            [ForXmlSerializationOnly]
            set { TimeZone = DateTimeZoneProviders.Tzdb.GetZoneOrNull(value); }
        }

        #endregion
    }
}
