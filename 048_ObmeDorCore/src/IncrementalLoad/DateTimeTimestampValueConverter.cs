/*
 * Converts a nullable DateTime to and from text in the invariant round-trip "O" format, so Kind
 * and full tick precision survive, and null maps to null in both directions.
 */
using System;
using System.Globalization;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.IncrementalLoad
{
    [SingleInstance(As = new[] {typeof(IDateTimeTimestampValueConverter)})]
    public class DateTimeTimestampValueConverter : IDateTimeTimestampValueConverter
    {
        public string? ToSerializedValue(DateTime? domainValue)
        {
            if (domainValue == null)
            {
                return null;
            }
            return domainValue.Value.ToString("O", CultureInfo.InvariantCulture);
        }

        public DateTime? ToDomainValue(string serializedValue)
        {
            if (serializedValue == null)
            {
                return null;
            }
            // RoundtripKind restores the Kind from the text, so a trailing "Z" yields Utc and an
            // offset yields Local.
            return DateTime.Parse(serializedValue, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }
}
