/*
 * Typed string identifier for a hierarchy; the value is passed straight to the base type.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.Analytics;

public class HierarchyId : TypedString
{
    public HierarchyId( string value ) : base( value )
    {
    }
}
