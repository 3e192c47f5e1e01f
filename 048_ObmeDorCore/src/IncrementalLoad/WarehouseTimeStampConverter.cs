/*
 * Converts warehouse timestamps to and from strings. Writing gives the UTC time in the round-trip
 * "O" format. Reading parses that text back as UTC and wraps it in a NodaTime Instant. Null maps
 * to null when writing and to None when reading.
 */
using System;
using System.Globalization;
using Autofac.AttributeExtensions;
using NodaTime;
using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;
using Pelvazo.Primitives;

namespace ObmeDor.Core.IncrementalLoad
{
    [SingleInstance(As = new[] { typeof(IWarehouseTimeStampConverter)})]
    public class WarehouseTimeStampConverter : IWarehouseTimeStampConverter
    {
        public string ToSerializedValue(WarehouseTimeStamp domainValue)
        {
            if (domainValue is null) return null;
            // The invariant culture together with "O" keeps the text independent of the machine's
            // locale and preserves full precision for parsing back.
            return domainValue.ToDateTimeUtc().ToString("O", CultureInfo.InvariantCulture);
        }

        public Maybe<WarehouseTimeStamp> ToDomainValue(string serializedValue)
        {
            var maybeString = serializedValue.Maybe();

            // AssumeUniversal treats text without an offset as UTC, and AdjustToUniversal converts
            // text with an offset to UTC. Either way the result has Kind Utc, which
            // Instant.FromDateTimeUtc requires.
            var maybeDatetime = maybeString.Select(v => DateTime.Parse(v,
                CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal));

            var maybeInstant = maybeDatetime.Select(Instant.FromDateTimeUtc);

            var maybeTimestamp = maybeInstant.Select(v => new WarehouseTimeStamp(v));

            return maybeTimestamp;
        }
    }
}
