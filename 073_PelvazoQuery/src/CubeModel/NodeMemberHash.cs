/*
 * Wraps a Hash64 for a node member; aggregate nodes apply ~ to the member hash value.
 */
using Pelvazo.Primitives;

namespace Pelvazo.Query.CubeModel;

public class NodeMemberHash : TypedHash64
{
    public NodeMemberHash(Hash64                          value) : base(value)      {}
    public NodeMemberHash(MemberHash memberHash, bool isAggregate) : this(isAggregate ? ~memberHash.Value : memberHash.Value) {}

    /// <summary>
    /// This is the same ~ the aggregate constructor applies, so ~ of the node hash for a member
    /// with isAggregate false equals its isAggregate true hash.
    /// </summary>
    public static NodeMemberHash operator ~(NodeMemberHash hash) => new (~hash.Value);
    public static readonly NodeMemberHash Identity = new(Hash64.Identity);
    public static NodeMemberHash Parse(string raw) => new(Hash64.Parse(raw));
}
