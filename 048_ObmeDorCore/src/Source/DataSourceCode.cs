/*
 * Wraps a data source code string as its own type.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.Source;

public class DataSourceCode : TypedString
{
    public DataSourceCode(string value) : base(value)
    {
    }
}
