/*
 * Models a day of the week as a string-backed value type instead of a closed enum. The seven
 * static fields are ready-made values, and the implicit conversion from string lets any text
 * become a value, including names not in that list. Equality, the operators and hashing all defer
 * to the wrapped string, and JSON handling is routed through the converter named in the attribute.
 * Inside this namespace the bare name DayOfWeek resolves to this struct, not to System.DayOfWeek.
 */
using System;
using Newtonsoft.Json;

namespace Pelvazo.UpgradeService.V3.Models
{
    [JsonConverter(typeof(DayOfWeekConverter))]
    public partial struct DayOfWeek : IEquatable<DayOfWeek>
    {
        public static readonly DayOfWeek Sunday = "Sunday";
        public static readonly DayOfWeek Monday = "Monday";
        public static readonly DayOfWeek Tuesday = "Tuesday";
        public static readonly DayOfWeek Wednesday = "Wednesday";
        public static readonly DayOfWeek Thursday = "Thursday";
        public static readonly DayOfWeek Friday = "Friday";
        public static readonly DayOfWeek Saturday = "Saturday";
    }
    public partial struct DayOfWeek
    {
        private readonly string UnderlyingValue;

        private DayOfWeek(string underlyingValue)
        {
            UnderlyingValue = underlyingValue;
        }

        public override string ToString()
        {
            return UnderlyingValue == null ? null : UnderlyingValue.ToString();
        }
        public bool Equals(DayOfWeek e)
        {
            // Uses ordinal, case-sensitive string comparison, so a value built from "monday" does
            // not equal Monday.
            return UnderlyingValue.Equals(e.UnderlyingValue);
        }
    }

    public partial struct DayOfWeek
    {
        public static implicit operator DayOfWeek(string value)
        {
            return new DayOfWeek(value);
        }

        public static implicit operator string(DayOfWeek e)
        {
            return e.UnderlyingValue;
        }
    }
    public partial struct DayOfWeek
    {
        public static bool operator ==(DayOfWeek e1, DayOfWeek e2)
        {
            return e2.Equals(e1);
        }

        public static bool operator !=(DayOfWeek e1, DayOfWeek e2)
        {
            return !e2.Equals(e1);
        }

        public override bool Equals(object obj)
        {
            return obj is DayOfWeek && Equals((DayOfWeek)obj);
        }

        public override int GetHashCode()
        {
            return UnderlyingValue.GetHashCode();
        }
    }
}
