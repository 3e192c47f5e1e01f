/*
 * Holds a redirectable query member: TargetId reads its source query part id, and Remap clones it
 * with the new id, has the replacer swap the original for the clone, then holds the clone.
 */
using System;

using GarmeFen.Core.Uniques;
using GarmeFen.Resources.MissingMembers.Replacers;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.SchemaRemapping;

public class RemappableQueryMember : IRemappableReference
{
    private QueryMember _queryMember;
    private readonly IElementReplacer<IPelvazoMember> _elementReplacer;

    public RemappableQueryMember(QueryMember queryMember,
        IElementReplacer<IPelvazoMember> elementReplacer)
    {
        _queryMember = queryMember;
        _elementReplacer = elementReplacer;
    }

    public Guid TargetId => _queryMember.SourceQueryPartId;

    public void Remap(Guid newId)
    {
        QueryMember replacement = _queryMember.Clone(newId);
        _elementReplacer.Replace(_queryMember, replacement);
        // Assigned last so Replace receives the original member rather than the clone.
        _queryMember = replacement;
    }
}
