/*
 * Wraps a column name string in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class CColumnName : CaseInsensitiveTypedString
{
    public CColumnName(string value) : base(value) { }
}
