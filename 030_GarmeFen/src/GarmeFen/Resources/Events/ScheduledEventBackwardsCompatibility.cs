/*
 * Upgrades scheduled-event XML to the zone-aware form in place. It appends a TimeZoneId holding
 * the system default zone. The StartTime text is read as UTC and rewritten as a local date-time in
 * that zone, then renamed StartDateTime. The EndTime text is rewritten as a local date only and
 * renamed EndDate. Both StartTime and EndTime children must be present.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using NodaTime;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.Events
{
	public class ScheduledEventBackwardsCompatibility
	{
		public static void Upgrade(XElement resourceXml, IDateTimeZoneProvider dateTimeZoneProvider)
		{
			var zone = dateTimeZoneProvider.GetSystemDefault();
			AddTimeZone(resourceXml, zone);
			ConvertDateTimeToLocalDateTime(zone, resourceXml.Element("StartTime"), "StartDateTime");
			ConvertDateTimeToLocalDate(zone, resourceXml.Element("EndTime"), "EndDate");
		}

		static void AddTimeZone(XElement resourceXml, DateTimeZone zone)
		{
			var element = new XElement("TimeZoneId") {Value = zone.Id};
			resourceXml.Add(element);
		}

		static void ConvertDateTimeToLocalDateTime(DateTimeZone zone, XElement xElement, string newName)
		{
			// Only the text value of the serialized form is copied. The element keeps its place in
			// the document and is just renamed.
			var serializedLocalDateTime = ElementTimeLocal(zone, xElement).Serialize();
 			var newElement = XElement.Parse(serializedLocalDateTime.ToString());
			xElement.Value = newElement.Value;
			xElement.Name = newName;
		}

		static void ConvertDateTimeToLocalDate(DateTimeZone zone, XElement xElement, string newName)
		{
 			var localDateTime = ElementTimeLocal(zone, xElement);
			// The time of day is dropped, so only the local calendar date is kept.
			var serializedLocalDate = localDateTime.Date.Serialize();
			var newElement = XElement.Parse(serializedLocalDate.ToString());
			xElement.Value = newElement.Value;
			xElement.Name = newName;
		}

		static LocalDateTime ElementTimeLocal(DateTimeZone zone, XElement xElement)
		{
			DateTime result;
			// Text without an offset is taken as UTC. For example, 09:00 in a UTC+2 zone becomes
			// 11:00 local.
			DateTime.TryParse(xElement.Value, CultureInfo.InvariantCulture.DateTimeFormat,
				DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result);
			var utcDateTimeNow = result;
			var zoned = Instant.FromDateTimeUtc(utcDateTimeNow).InZone(zone);
			return zoned.LocalDateTime;
		}
	}
}
