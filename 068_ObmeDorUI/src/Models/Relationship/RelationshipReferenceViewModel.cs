/*
 * Presents a relationship reference's id together with the name and primary key from its current
 * state, which is read once in the constructor.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models.Relationship
{
    [UsedInTypeScript]
    public class RelationshipReferenceViewModel
    {
        private readonly IRelationshipReference _relationshipReference;
        private readonly ILastKnownRelationshipState _currentState;

        public RelationshipReferenceViewModel(IRelationshipReference relationshipReference)
        {
            _relationshipReference = relationshipReference;
            // Read once here. If the reference later returns a different CurrentState object, this
            // view model keeps the one it captured, while RelationshipId is still read from the
            // reference on each access.
            _currentState = _relationshipReference.CurrentState;
        }

        public Guid RelationshipId => _relationshipReference.RelationshipId;
        public string RelationshipName => _currentState.Name;

        public Guid PrimaryKeyId => _currentState.PrimaryKey.Id;
        public string PrimaryKeyName => _currentState.PrimaryKey.Name;
    }
}
