/*
 * Immutable wrapper holding a string, unchecked for null, as a filter source value.
 */
namespace ObmeDor.DataSource.Filter;

public sealed class StringSourceValue : ISourceValue
{
    public StringSourceValue(string value)
    {
        Value = value;
    }
    
    public string Value { get; }
}
