/*
 * Immutable state for one step of a lookup path, holding the relationship reference it follows;
 * the constructor rejects a null reference.
 */
using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup
{
    public class LookupPathPartState : ILookupPathPartState
    {
        public LookupPathPartState(IRelationshipReferenceState relationshipReference)
        {
            if (relationshipReference == null) throw new ArgumentNullException("relationshipReference");
            RelationshipReference = relationshipReference;
        }

        public IRelationshipReferenceState RelationshipReference { get; }
    }
}
