/*
 * Converts a cube relationship between its domain state and the serializable
 * SPipelineRelationship, in both directions. Flags, the detection score and the raw id are copied
 * as they are. The primary key reference, mappings, origin, name and description, history column
 * and cardinality each go to an injected converter for that type. The class holds no state beyond
 * those converters, which are set once in the constructor, so one instance can serve every call.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;
using Autofac.AttributeExtensions;
using System.Linq;

namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// Registered as one shared instance and resolved through ICubeRelationshipConverter; its
    /// dependencies arrive by constructor injection.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICubeRelationshipConverter) })]
    public class CubeRelationshipConverter : ReferenceTypeConverter<ICubeRelationshipState, SPipelineRelationship>, ICubeRelationshipConverter
    {
        private Core.IPersistedPipelineReferenceConverter _persistedPipelineReferenceConverter;
        private IRelationshipMappingConverter _relationshipMappingConverter;
        private IRelationshipOriginConverter _relationshipOriginConverter;
        private ILocalizableStringConverter _localizableStringConverter;
        private ILocalColumnReferenceConverter _localColumnReferenceConverter;
        private IRelationshipCardinalityConverter _cardinalityConverter;

        public CubeRelationshipConverter(
            Core.IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter
            , IRelationshipMappingConverter relationshipMappingConverter
            , IRelationshipOriginConverter relationshipOriginConverter
            , ILocalizableStringConverter localizableStringConverter
            , ILocalColumnReferenceConverter localColumnReferenceConverter
            , IRelationshipCardinalityConverter cardinalityConverter)
        {
            _persistedPipelineReferenceConverter = persistedPipelineReferenceConverter;
            _relationshipMappingConverter = relationshipMappingConverter;
            _relationshipOriginConverter = relationshipOriginConverter;
            _localizableStringConverter = localizableStringConverter;
            _localColumnReferenceConverter = localColumnReferenceConverter;
            _cardinalityConverter = cardinalityConverter;
        }

        // The mappings are converted one by one and copied into a List at once, so the result does
        // not track later changes to the domain sequence. A null Mappings collection makes Select
        // throw ArgumentNullException.
        protected override SPipelineRelationship ToSerializationModelWhenNotNull(ICubeRelationshipState domainModel)
        {
            return new SPipelineRelationship()
            {
                Id = domainModel.Id.Value,
                PrimaryKeyResourceId = _persistedPipelineReferenceConverter.ToSerializationModel(domainModel.PrimaryKeyReferenceState),
                Mappings = domainModel.Mappings.Select(m => _relationshipMappingConverter.ToSerializationModel(m)).ToList(),
                Name = _localizableStringConverter.ToSerializationModel(domainModel.Name),
                Description = _localizableStringConverter.ToSerializationModel(domainModel.Description),
                IsActive = domainModel.IsActive,
                DetectionOrigin = _relationshipOriginConverter.ToSerializationModel(domainModel.DetectionOrigin),
                DetectionScore = domainModel.DetectionScore,
                HistoryRevisionInferenceColumn = _localColumnReferenceConverter.ToSerializationModel(domainModel.HistoryRevisionInferenceColumn),
                Cardinality = _cardinalityConverter.ToSerializationModel(domainModel.Cardinality),
                IsAttributeRelationship = domainModel.IsAttributeRelationship,
            };
        }

        // The raw Id is wrapped back into a RelationshipId, the reverse of reading Id.Value when
        // serializing.
        protected override ICubeRelationshipState ToDomainModelWhenNotNull(SPipelineRelationship serializationModel)
        {
            // The primary key reference is converted before any other field and then passed to the
            // constructor in fourth place.
            var primaryKeyReferenceState = _persistedPipelineReferenceConverter.ToDomainModel(serializationModel.PrimaryKeyResourceId);

            // Arguments are positional and in a different order from the serialization model's
            // properties: name and description come before the primary key, and IsActive comes
            // near the end. A new field must therefore go at the matching constructor position.
            // The mappings are passed as an unmaterialized Select, so each one is converted only
            // when CubeRelationshipState enumerates the sequence, and again on each further
            // enumeration unless the state copies it.
            return new CubeRelationshipState(
                new RelationshipId(serializationModel.Id),
                _localizableStringConverter.ToDomainModel(serializationModel.Name),
                _localizableStringConverter.ToDomainModel(serializationModel.Description),
                primaryKeyReferenceState,
                serializationModel.Mappings.Select(m => _relationshipMappingConverter.ToDomainModel(m)),
                _relationshipOriginConverter.ToDomainModel(serializationModel.DetectionOrigin),
                serializationModel.DetectionScore,
                _localColumnReferenceConverter.ToDomainModel(serializationModel.HistoryRevisionInferenceColumn),
                serializationModel.IsActive,
                _cardinalityConverter.ToDomainModel(serializationModel.Cardinality),
                serializationModel.IsAttributeRelationship);
        }
    }
}
