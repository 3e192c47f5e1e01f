/*
 * Wraps a dimension id string in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class DimensionId : CaseInsensitiveTypedString
{
    public DimensionId(string value) : base(value) { }
}
