/*
 * Wraps a hierarchy id string in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class HierarchyId : CaseInsensitiveTypedString
{
    public HierarchyId(string value) : base(value) { }
}
