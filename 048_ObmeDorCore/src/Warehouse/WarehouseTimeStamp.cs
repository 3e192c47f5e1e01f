/*
 * Strongly typed instant for warehouse times, ordered through TypedInstant's comparison and
 * shiftable by NodaTime durations. It also has a factory that builds it from database DateTime
 * values.
 */
using NodaTime;
using NodaTime.Extensions;
using System;

namespace ObmeDor.Core.Warehouse
{
    public sealed class WarehouseTimeStamp : TypedInstant, IComparable<WarehouseTimeStamp>
    {
        public WarehouseTimeStamp(Instant value)
            : base(value)
        {
        }

        public int CompareTo(WarehouseTimeStamp obj)
            => this.CompareTo<WarehouseTimeStamp>(obj);

        /// <summary>
        /// Both operators return a new timestamp rather than changing the operand.
        /// </summary>
        public static WarehouseTimeStamp operator +(WarehouseTimeStamp left, Duration right)
            => new WarehouseTimeStamp(left.Value + right);

        public static WarehouseTimeStamp operator -(WarehouseTimeStamp left, Duration right)
            => new WarehouseTimeStamp(left.Value - right);

        public static WarehouseTimeStamp FromDbDateTime(DateTime dateTime)
        {
            // Unspecified values keep their ticks and are read as UTC, so 14:00 unspecified
            // becomes the 14:00 UTC instant; Utc values convert directly; Local values reach the
            // default branch and throw ArgumentOutOfRangeException.
            switch (dateTime.Kind)
            {
                case DateTimeKind.Unspecified:
                    return new WarehouseTimeStamp(Instant.FromDateTimeUtc(new DateTime(dateTime.Ticks, DateTimeKind.Utc)));
                case DateTimeKind.Utc:
                    return new WarehouseTimeStamp(dateTime.ToUniversalTime().ToInstant());

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
