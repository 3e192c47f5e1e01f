/*
 * Converts a reference relationship state between domain and serialization form. The state holds
 * an id, a localizable name and description, and two optional dimension references. The name and
 * description share one string converter, and both dimensions share one relationship-reference
 * converter. On the domain side the dimensions are optional values: writing applies OrNull to each
 * before conversion, and reading wraps each converted result with Maybe.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IReferenceRelationshipConverter) })]
    public class ReferenceRelationshipConverter : ReferenceTypeConverter<IReferenceRelationshipState, SReferenceRelationship>, IReferenceRelationshipConverter
    {
        public ReferenceRelationshipConverter(ILocalizableStringConverter localizableStringConverter, IRelationshipReferenceConverter relationshipReferenceConverter)
        {
            _localizableStringConverter = localizableStringConverter;
            _relationshipReferenceConverter = relationshipReferenceConverter;
        }

        protected override SReferenceRelationship ToSerializationModelWhenNotNull(IReferenceRelationshipState domainModel)
        {
            return new SReferenceRelationship
            {
                Id = domainModel.Id,
                Name = _localizableStringConverter.ToSerializationModel(domainModel.Name),
                Description = _localizableStringConverter.ToSerializationModel(domainModel.Description),
                IntermediateDimension = _relationshipReferenceConverter.ToSerializationModel(domainModel.IntermediateDimension.OrNull()),
                ReferencedDimension = _relationshipReferenceConverter.ToSerializationModel(domainModel.ReferencedDimension.OrNull())
            };
        }

        protected override IReferenceRelationshipState ToDomainModelWhenNotNull(SReferenceRelationship serializationModel)
        {
            return new ReferenceRelationshipState(
                new RelationshipId(serializationModel.Id),
                _localizableStringConverter.ToDomainModel(serializationModel.Name),
                _localizableStringConverter.ToDomainModel(serializationModel.Description),
                _relationshipReferenceConverter.ToDomainModel(serializationModel.IntermediateDimension).Maybe(),
                _relationshipReferenceConverter.ToDomainModel(serializationModel.ReferencedDimension).Maybe());
        }

        private ILocalizableStringConverter _localizableStringConverter;
        private IRelationshipReferenceConverter _relationshipReferenceConverter;
    }
}
