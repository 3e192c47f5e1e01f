/*
 * Wraps a hierarchy name string in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class HierarchyName : CaseInsensitiveTypedString
{
    public HierarchyName(string value) : base(value) { }
}
