/*
 * Wraps a dimension name string in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class DimensionName : CaseInsensitiveTypedString
{
    public DimensionName(string value) : base(value) { }
}
