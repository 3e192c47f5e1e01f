/*
 * Declares a sum member with its member key, attribute name, children by unique name, parent,
 * label, subfolder, key and key dependencies.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface ISumMember
    {
        MemberKey Member { get; }
        string AttributeName { get; }
        IReadOnlyList<string> ChildrenUniqueNames { get; }
        MemberKey Parent { get; }
        string Label { get; }
        string Subfolder { get; }
        MemberKey Key { get; }
        IEnumerable<MemberKey> KeyDependencies { get; }
    }
}
