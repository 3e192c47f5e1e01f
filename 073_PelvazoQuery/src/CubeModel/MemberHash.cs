/*
 * Wraps a Hash64 as its own type and offers a shared Identity built from Hash64.Identity.
 */
using Pelvazo.Primitives;

namespace Pelvazo.Query.CubeModel;

public class MemberHash : TypedHash64
{
    public static readonly MemberHash Identity = new(Hash64.Identity);
    
    public MemberHash(Hash64 value) : base(value)
    {
    }
}
