/*
 * Chart node contract shared with TypeScript. It identifies a member by hierarchy name,
 * HierarchyKey, LNum and member hash, and it carries a caption, leaf and summary flags, and an
 * optional date.
 */
using System;

namespace GarmeFen.Presentation.Charts;

[UsedInTypeScript]
public interface IChartNode
{
    [NotNull]
    string Hierarchy { get; }
    int HierarchyKey { get; }
    int LNum { get; }
    [NotNull]
    string MemberHash { get; }
    bool IsLeafMember { get; }
    bool IsSummary { get; }
    [NotNull]
    string Caption { get; }
    DateTime? DateTime { get; }
}
