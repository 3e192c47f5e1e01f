/*
 * Wraps a measure name string in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class CMeasureName : CaseInsensitiveTypedString
{
    public CMeasureName(string value) : base(value) { }
}
