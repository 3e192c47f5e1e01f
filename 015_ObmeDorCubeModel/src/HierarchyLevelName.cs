/*
 * Wraps a hierarchy level name in its own type, passing it to the base.
 */
using Pelvazo.Primitives;

namespace ObmeDor.CubeModel;

public class HierarchyLevelName : CaseInsensitiveTypedString
{
    public HierarchyLevelName(string value) : base(value) { }
}
