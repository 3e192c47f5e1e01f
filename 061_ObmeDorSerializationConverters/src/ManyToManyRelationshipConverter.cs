/*
 * Converts a many-to-many relationship between its domain state and its serialization model, in
 * both directions. Name and description go through the localizable string converter. The two
 * optional pipeline references go through the persisted pipeline reference converter: the optional
 * wrapper is removed on the way out and restored on the way in.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// Registered as one shared instance exposed through IManyToManyRelationshipConverter, the
    /// interface PipelineConverter receives and calls for each many-to-many relationship of a
    /// pipeline.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IManyToManyRelationshipConverter) })]
    public class ManyToManyRelationshipConverter
        : ReferenceTypeConverter<IManyToManyRelationshipState, SManyToManyRelationship>, IManyToManyRelationshipConverter
    {
        private readonly IPersistedPipelineReferenceConverter _persistedPipelineReferenceConverter;
        private readonly ILocalizableStringConverter _localizableStringConverter;

        public ManyToManyRelationshipConverter(
            IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter,
            ILocalizableStringConverter localizableStringConverter) 
        {
            _persistedPipelineReferenceConverter = persistedPipelineReferenceConverter;
            this._localizableStringConverter = localizableStringConverter;
        }

        protected override SManyToManyRelationship ToSerializationModelWhenNotNull(
            IManyToManyRelationshipState domainModel)
        {
            return new SManyToManyRelationship
            {
                Id = domainModel.Id,
                Name = this._localizableStringConverter.ToSerializationModel(domainModel.Name),
                Description = this._localizableStringConverter.ToSerializationModel(domainModel.Description),
                BridgeResourceId = _persistedPipelineReferenceConverter.ToSerializationModel(domainModel.BridgePipeline.OrNull()),
                RelationToBridgeResourceId = _persistedPipelineReferenceConverter.ToSerializationModel(domainModel.RelationToBridgePipeline.OrNull())
            };
        }

        protected override IManyToManyRelationshipState ToDomainModelWhenNotNull(SManyToManyRelationship serializationModel)
        {
            // Arguments are positional: the relation-to-bridge reference goes fourth and the
            // bridge reference fifth, the reverse of the initializer order above, so any
            // reordering must follow the ManyToManyRelationshipState constructor. The raw
            // serialized Id is wrapped in RelationshipId here, while serialization copies
            // domainModel.Id as it is.
            return new ManyToManyRelationshipState(
                new RelationshipId(serializationModel.Id),
                this._localizableStringConverter.ToDomainModel(serializationModel.Name),
                this._localizableStringConverter.ToDomainModel(serializationModel.Description),
                _persistedPipelineReferenceConverter.ToDomainModel(serializationModel.RelationToBridgeResourceId).Maybe(),
                _persistedPipelineReferenceConverter.ToDomainModel(serializationModel.BridgeResourceId).Maybe());
        }
    }
}
