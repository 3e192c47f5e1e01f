/*
 * Holds a redirectable Guid reference: Remap has the element replacer swap the current id for the
 * new one, then stores the new id.
 */
using System;

using GarmeFen.Core.Uniques;
using GarmeFen.Resources.MissingMembers.Replacers;

namespace GarmeFen.Resources.SchemaRemapping;

public class RemappableGuid : IRemappableReference
{
    private Guid _targetId;
    private readonly IElementReplacer<Guid> _elementReplacer;

    public RemappableGuid(Guid targetId, IElementReplacer<Guid> elementReplacer)
    {
        _targetId = targetId;
        _elementReplacer = elementReplacer;
    }

    public Guid TargetId => _targetId;

    public void Remap(Guid newId)
    {
        // Runs before the assignment so the replacer still receives the old id.
        _elementReplacer.Replace(_targetId, newId);
        _targetId = newId;
    }
}
