/*
 * Immutable wrapper holding a DateTime as a filter source value.
 */
using System;

namespace ObmeDor.DataSource.Filter;

public sealed class DateTimeSourceValue : ISourceValue
{
    public DateTimeSourceValue(DateTime value)
    {
        Value = value;
    }
    
    public DateTime Value { get; }
}
