/*
 * Immutable wrapper holding a bool as a filter source value.
 */
namespace ObmeDor.DataSource.Filter;

public sealed class BooleanSourceValue : ISourceValue
{
    public BooleanSourceValue(bool value)
    {
        Value = value;
    }
    
    public bool Value { get; }
}
