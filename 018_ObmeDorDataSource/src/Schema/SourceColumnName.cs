using Pelvazo.Primitives;

namespace ObmeDor.DataSource.Schema;

/// <summary>
/// The name of a column as the source system calls it.
/// </summary>
public class SourceColumnName : TypedString
{
    public SourceColumnName(string value) : base(value)
    {
    }
}
