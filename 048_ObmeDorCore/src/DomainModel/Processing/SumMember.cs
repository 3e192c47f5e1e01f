/*
 * Two record shapes for a sum member: one names its children by unique name and depends on its
 * parent key, the other ties the member to a column and to child keys.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Processing;

public record SumMember(
    MemberKey Member,
    string? Label,
    string AttributeName,
    IReadOnlyList<string> ChildrenUniqueNames,
    MemberKey? Parent,
    string? Subfolder
) : ISumMember
{
    public MemberKey Key => Member;
    /// <summary>
    /// Parent, if set, is the only key this member depends on.
    /// </summary>
    public IEnumerable<MemberKey> KeyDependencies => Parent.ToEnumerableOrEmpty();
}

public record LoaderSumMember(
    string Label,
    IColumn Column,
    MemberKey Member,
    IReadOnlyList<MemberKey> Children,
    MemberKey? Parent,
    string? Subfolder
) : ILoaderSumMember;
