/*
 * Wraps a cube dimension name in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class CubeDimensionName : CaseInsensitiveTypedString
{
    public CubeDimensionName(string value) : base(value) { }
}
