/*
 * Carries a DateTime as a filter source value, such as an entry in an InClause's values.
 */
using System;

namespace ObmeDor.DataSource.Filter
{
    public sealed class DateSourceValue : ISourceValue
    {
        public DateSourceValue(DateTime value)
        {
            Value = value;
        }

        public DateTime Value { get; }
    }
}
