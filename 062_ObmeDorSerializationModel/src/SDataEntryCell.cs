/*
 * One data-entry cell. It has a type tag and one property per kind of value (string, integer,
 * numeric, boolean, date), plus an incompatible-value string.
 */
using System;

namespace ObmeDor.SerializationModel
{
    public class SDataEntryCell
    {
        public SDataEntryCellType Type { get; set; }

        public string? StringValue { get; set; }

        public int IntegerValue { get; set; }

        public decimal NumericValue { get; set; }

        public bool BooleanValue { get; set; }

        public DateTime DateValue { get; set; }

        public string? IncompatibleValue { get; set; }
    }
}
