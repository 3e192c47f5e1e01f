using Pelvazo.Primitives;

namespace ObmeDor.DataSource.Schema;

/// <summary>
/// The value that identifies a company in the source system; equal when the text matches exactly.
/// </summary>
public class CompanyValue : TypedString
{
    public CompanyValue(string value) : base(value)
    {
    }
}
