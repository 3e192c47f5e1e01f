/*
 * Converts a flexible relationship between its domain state and SFlexibleRelationship. As in the
 * cube relationship converter, the id and detection score are copied, and the primary key
 * reference, origin, name and description go to injected converters. Instead of a list of
 * mappings, it carries one root clause group, which the clause group converter converts as a
 * whole. No state is kept besides the converters set in the constructor.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;
using Autofac.AttributeExtensions;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IFlexibleRelationshipConverter) })]
    public class FlexibleRelationshipConverter : ReferenceTypeConverter<IFlexibleRelationshipState, SFlexibleRelationship>, IFlexibleRelationshipConverter
    {
        private Core.IPersistedPipelineReferenceConverter _persistedPipelineReferenceConverter;
        private IRelationshipClauseGroupStateConverter _clauseGroupStateConverter;
        private IRelationshipOriginConverter _relationshipOriginConverter;
        private ILocalizableStringConverter _localizableStringConverter;

        public FlexibleRelationshipConverter(
            Core.IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter
            , IRelationshipClauseGroupStateConverter clauseGroupStateConverter
            , IRelationshipOriginConverter relationshipOriginConverter
            , ILocalizableStringConverter localizableStringConverter)
        {
            _persistedPipelineReferenceConverter = persistedPipelineReferenceConverter;
            _clauseGroupStateConverter = clauseGroupStateConverter;
            _relationshipOriginConverter = relationshipOriginConverter;
            _localizableStringConverter = localizableStringConverter;
        }

        // Stores the raw Id value and only the fields listed here; there is no IsActive,
        // cardinality or history column on this model.
        protected override SFlexibleRelationship ToSerializationModelWhenNotNull(IFlexibleRelationshipState domainModel)
        {
            return new SFlexibleRelationship()
            {
                Id = domainModel.Id.Value,
                PrimaryKeyResourceId = _persistedPipelineReferenceConverter.ToSerializationModel(domainModel.PrimaryKeyReferenceState),
                RootClauseGroup = _clauseGroupStateConverter.ToSerializationModel(domainModel.RootClauseGroup),
                Name = _localizableStringConverter.ToSerializationModel(domainModel.Name),
                Description = _localizableStringConverter.ToSerializationModel(domainModel.Description),
                DetectionOrigin = _relationshipOriginConverter.ToSerializationModel(domainModel.DetectionOrigin),
                DetectionScore = domainModel.DetectionScore
            };
        }

        // Wraps the stored Id back into a RelationshipId and passes arguments by position: name,
        // description, primary key reference, root clause group, origin, score. A new field must
        // be added at the matching position.
        protected override IFlexibleRelationshipState ToDomainModelWhenNotNull(SFlexibleRelationship serializationModel)
        {
            // The primary key reference is converted before the other fields and then passed
            // fourth.
            var primaryKeyReferenceState = _persistedPipelineReferenceConverter.ToDomainModel(serializationModel.PrimaryKeyResourceId);

            return new FlexibleRelationshipState(
                new RelationshipId(serializationModel.Id),
                _localizableStringConverter.ToDomainModel(serializationModel.Name),
                _localizableStringConverter.ToDomainModel(serializationModel.Description),
                primaryKeyReferenceState,
                _clauseGroupStateConverter.ToDomainModel(serializationModel.RootClauseGroup),
                _relationshipOriginConverter.ToDomainModel(serializationModel.DetectionOrigin),
                serializationModel.DetectionScore);
        }
    }
}
