/*
 * Wraps a measure id string in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class CMeasureId : CaseInsensitiveTypedString
{
    public CMeasureId(string value) : base(value) { }
}
