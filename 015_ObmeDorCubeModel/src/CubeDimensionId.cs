/*
 * Wraps a cube dimension id in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class CubeDimensionId : CaseInsensitiveTypedString
{
    public CubeDimensionId(string value) : base(value) { }
}
