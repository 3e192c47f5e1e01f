/*
 * Wraps a Hash64; built from a TupleHash, an aggregate address applies ~ to the tuple value.
 */
using Pelvazo.Primitives;

namespace Pelvazo.Query.CubeModel;

public class NodeAddressHash : TypedHash64
{
    public NodeAddressHash(Hash64 value) : base(value)
    {
    }

    /// <summary>
    /// The same tuple yields two addresses, one for isAggregate false and one for true.
    /// </summary>
    public NodeAddressHash(TupleHash tupleHash, bool isAggregate) : base(isAggregate ? ~tupleHash.Value : tupleHash.Value)
    {
    }

    public static NodeAddressHash Parse(string raw) => new(Hash64.Parse(raw));
}
