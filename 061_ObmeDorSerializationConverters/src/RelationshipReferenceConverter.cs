/*
 * Converts a reference to a relationship between domain and serialization form. The typed
 * RelationshipId is unwrapped to its raw Value for storage and rewrapped on the way back. The last
 * known relationship state is delegated to its own converter.
 */
using Autofac;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;
using Autofac.AttributeExtensions;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IRelationshipReferenceConverter) })]
    public class RelationshipReferenceConverter : ReferenceTypeConverter<IRelationshipReferenceState, SRelationshipReference>, IRelationshipReferenceConverter
    {
        private readonly ILastKnownRelationshipStateConverter lastKnownRelationshipStateConverter;

        public RelationshipReferenceConverter(ILastKnownRelationshipStateConverter lastKnownRelationshipStateConverter)
            => this.lastKnownRelationshipStateConverter = lastKnownRelationshipStateConverter;

        protected override SRelationshipReference ToSerializationModelWhenNotNull(IRelationshipReferenceState domainModel)
            => new SRelationshipReference
            {
                Id = domainModel.RelationshipId.Value,
                LastKnownState = lastKnownRelationshipStateConverter.ToSerializationModel(domainModel.LastKnownState),
            };

        protected override IRelationshipReferenceState ToDomainModelWhenNotNull(SRelationshipReference serializationModel)
        {
            // The last known state is converted first, so the RelationshipReferenceState can be
            // built in a single constructor call with both parts.
            var state = lastKnownRelationshipStateConverter.ToDomainModel(serializationModel.LastKnownState);
            return new RelationshipReferenceState(new RelationshipId(serializationModel.Id), state);
        }
    }
}
