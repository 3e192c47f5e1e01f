/*
 * Typed Guid identifier for a DAX measure; the parameterless constructor generates a fresh Guid.
 */
using Pelvazo.Primitives;

namespace ObmeDor.Core.Analytics;

public class DaxMeasureId : TypedGuid
{
    public DaxMeasureId() : this( Guid.NewGuid() ) { }

    public DaxMeasureId( Guid value ) : base( value ) { }
}
