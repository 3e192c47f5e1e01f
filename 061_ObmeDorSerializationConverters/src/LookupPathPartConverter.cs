/*
 * Converts one part of a lookup path. The part holds only a relationship reference, and the
 * relationship reference converter maps it in each direction.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(ILookupPathPartConverter) })]
    public class LookupPathPartConverter :
        ReferenceTypeConverter<ILookupPathPartState, SLookupPathPart>,
        ILookupPathPartConverter
    {
        private IRelationshipReferenceConverter relationshipReferenceConverter;

        public LookupPathPartConverter(
            IRelationshipReferenceConverter relationshipReferenceConverter
            )
        {
            this.relationshipReferenceConverter = relationshipReferenceConverter;
        }

        protected override SLookupPathPart ToSerializationModelWhenNotNull(ILookupPathPartState domainModel)
        {
            // RelationshipReference is the only state written out. Anything else the domain part
            // exposes is not saved.
            var serializedLookupPathPart = new SLookupPathPart
            {
                RelationshipReference = relationshipReferenceConverter.ToSerializationModel(domainModel.RelationshipReference),
            };
            return serializedLookupPathPart;
        }

        protected override ILookupPathPartState ToDomainModelWhenNotNull(SLookupPathPart serializationModel)
        {
            // The domain part is always rebuilt as a concrete LookupPathPartState, whatever
            // implementation was saved.
            var domainLookupPathPart = new LookupPathPartState(
                relationshipReference: relationshipReferenceConverter.ToDomainModel(serializationModel.RelationshipReference)
            );
            return domainLookupPathPart;
        }
    }
}
