/*
 * Wraps a hierarchy level id in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class HierarchyLevelId : CaseInsensitiveTypedString
{
    public HierarchyLevelId(string value) : base(value) { }
}
