/*
 * Wraps a reference relationship so it can be edited through the view-model interface, reading and
 * writing straight through to the wrapped object without copying its state. Dimension ids are
 * exposed as Maybe of Guid and are converted to and from RelationshipId at the boundary. The
 * last-known dimension names are read-only.
 */
using System;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models.Relationship
{
    public class ReferenceRelationshipViewModel : IReferenceRelationshipViewModel
    {
        private readonly IReferenceRelationship relationship;

        public ReferenceRelationshipViewModel(IReferenceRelationship relationship)
        {
            this.relationship = relationship;
        }

        public Guid Id => relationship.Id;

        public string Name
        {
            get => relationship.Name.DefaultCultureValue;
            // Name is replaced with a new LocalizableString built from the value, whereas
            // Description sets its default-culture value on the existing object.
            set => relationship.Name = new LocalizableString(value);
        }

        public string Description
        {
            get => relationship.Description.DefaultCultureValue;
            set => relationship.Description.SetDefaultCultureValue(value);
        }

        /// <summary>
        /// Kind always reports Reference, and its setter ignores any value assigned to it.
        /// </summary>
        public RelationshipType Kind
        {
            get => RelationshipType.Reference;
            set {}
        }

        public Maybe<Guid> IntermediateRelationshipId
        {
            get => relationship.IntermediateDimension.Select(d => d.Id.Value);
            // Select maps only a present value: the Guid is wrapped in a RelationshipId here, and
            // the getter unwraps it again through Id.Value.
            set => relationship.SetIntermediateDimension(value.Select(v => new RelationshipId(v)));
        }

        public Maybe<string> IntermediateRelationshipName => relationship.LastKnownIntermediateDimensionName;

        public Maybe<Guid> DimensionRelationshipId
        {
            get => relationship.ReferencedDimension.Select(d => d.Id.Value);
            // The same Guid-to-RelationshipId conversion as the intermediate id, applied to the
            // referenced dimension.
            set => relationship.SetReferencedDimension(value.Select(v => new RelationshipId(v)));
        }

        public Maybe<string> DimensionRelationshipName => relationship.LastKnownReferencedDimensionName;
    }
}
