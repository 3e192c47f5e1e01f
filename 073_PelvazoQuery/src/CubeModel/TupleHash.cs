/*
 * Wraps a Hash64 and combines hashes with ^, taking either another TupleHash or a MemberHash, so a
 * tuple hash can be folded from Identity one member at a time.
 */
using Pelvazo.Primitives;

namespace Pelvazo.Query.CubeModel;

public class TupleHash : TypedHash64
{
    public static readonly TupleHash Identity = new (Hash64.Identity);

    public TupleHash(Hash64 value) : base(value)
    {
    }
        
    public static TupleHash operator ^(TupleHash left, TupleHash          right) => new(left.Value ^ right.Value);
    public static TupleHash operator ^(TupleHash left, MemberHash right) => new(left.Value ^ right.Value);
}
