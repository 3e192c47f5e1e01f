/*
 * Holds a labeled option's value in one of six optional fields; Match hands it to the visitor for
 * the first field found set.
 */
using System;

namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class LabeledOptionValue
    {
        public string String { get; set; }
        public char? Character { get; set; }
        public bool? Boolean { get; set; }
        public long? Long { get; set; }
        public int? Int { get; set; }
        public DateTime? DateTime { get; set; }

        /// <summary>
        /// Fields are checked in a fixed order (Boolean, Character, DateTime, Int, Long, String),
        /// so if several are set the earliest wins: Int = 5 with Long = 7 calls visitInt(5). With
        /// none set it throws NullLabeledOptionValueException.
        /// </summary>
        public TOut Match<TOut>(Func<bool, TOut> visitBoolean, Func<char, TOut> visitCharacter,
            Func<DateTime, TOut> visitDateTime, Func<int, TOut> visitInt, Func<long, TOut> visitLong,
            Func<string, TOut> visitString)
        {
            if (Boolean.HasValue)
                return visitBoolean(Boolean.Value);
            if (Character.HasValue)
                return visitCharacter(Character.Value);
            if (DateTime.HasValue)
                return visitDateTime(DateTime.Value);
            if (Int.HasValue)
                return visitInt(Int.Value);
            if (Long.HasValue)
                return visitLong(Long.Value);
            // String is a reference type, so it is tested against null instead of HasValue.
            if (String != null)
                return visitString(String);
            throw new NullLabeledOptionValueException();
        }
    }

    /// <summary>
    /// Thrown by Match when every field is empty.
    /// </summary>
    public class NullLabeledOptionValueException : Exception
    {
        public NullLabeledOptionValueException() : base("No labeled option value specified")
        {
        }
    }
}
