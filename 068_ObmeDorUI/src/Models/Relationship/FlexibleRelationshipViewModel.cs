/*
 * Adapts a flexible relationship and the pipeline it belongs to for the same editing surface as
 * the cube view model, reporting Kind as Flexible. Name, description, kind switching and the
 * primary-key members behave as in the cube version. Conversions and key changes go through
 * updater services keyed by the relationship Id. Members that only apply to cube relationships do
 * nothing here: they read as null or false and drop any written value.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UI.Commands.Pipeline;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Relationship
{
    public class FlexibleRelationshipViewModel : ISingleRelationshipViewModel
    {
        private readonly IRelationship _relationship;
        private readonly IPipeline _pipeline;
        private readonly IRelationshipPrimaryKeyIdUpdater _relationshipPrimaryKeyIdUpdater;
        private readonly IConvertToFlexibleRelationshipUpdater _convertToFlexibleRelationshipUpdater;
        private readonly IConvertToCubeRelationshipUpdater _convertToCubeRelationshipUpdater;

        public FlexibleRelationshipViewModel(
            IRelationship relationship,
            IPipeline pipeline,
            IRelationshipPrimaryKeyIdUpdater relationshipPrimaryKeyIdUpdater,
            IConvertToFlexibleRelationshipUpdater convertToFlexibleRelationshipUpdater,
            IConvertToCubeRelationshipUpdater convertToCubeRelationshipUpdater)
        {
            _relationship = relationship;
            _pipeline = pipeline;
            _relationshipPrimaryKeyIdUpdater = relationshipPrimaryKeyIdUpdater;
            _convertToFlexibleRelationshipUpdater = convertToFlexibleRelationshipUpdater;
            _convertToCubeRelationshipUpdater = convertToCubeRelationshipUpdater;
        }

        public Guid Id => _relationship.Id;
        
        public string? Name
        {
            // Null stands for a default name, and setting a name replaces the whole
            // LocalizableString.
            get => _relationship.IsDefaultName ? null : _relationship.Name.DefaultCultureValue;
            set => _relationship.Name = new LocalizableString(value);
        }

        public string? Description
        {
            get => _relationship.Description.DefaultCultureValue;
            set => _relationship.Description.SetDefaultCultureValue(value);
        }

        public RelationshipType Kind
        {
            get => RelationshipType.Flexible;
            set
            {
                // ForReporting converts this relationship into a cube relationship. Any other
                // value, including Flexible itself, goes to the flexible converter.
                if (value == RelationshipType.ForReporting)
                {
                    _convertToCubeRelationshipUpdater.ConvertToCubeRelationship(_relationship.Id);
                }
                else
                {
                    _convertToFlexibleRelationshipUpdater.ConvertToFlexibleRelationship(_relationship.Id);
                }
            }
        }

        public Guid? PrimaryKeyId
        {
            get => SafeUtils.SafeNullable<IPipeline, Guid>(_relationship.ResolvePrimaryKey(), p => p.Id.Value);
            // Reading value!.Value throws InvalidOperationException for null, so a primary-key id
            // must be given.
            set => _relationshipPrimaryKeyIdUpdater.UpdatePrimaryKeyPipeline(_pipeline, _relationship.Id, new DomainObjectId(value!.Value));
        }

        public string? PrimaryKeyName
        {
            get => _relationship.ResolvePrimaryKey()
                .Safe(p => p.Name.Display.DefaultCultureValue);
        }

        /// <summary>
        /// Names the foreign-key side from the held pipeline rather than from the relationship.
        /// </summary>
        public string? ForeignKeyName => _pipeline.Name.Display.DefaultCultureValue;
        public bool PrimaryKeyDimensionEnabled => _relationship.ResolvePrimaryKey().Safe(p => p.Analytics.DimensionEnabled);
        public bool PrimaryKeyLiteMode => _relationship.ResolvePrimaryKey().Safe(p => p.Analytics.DimensionAnalytics.LiteMode);
        public bool PrimaryKeyChangeTracking => _relationship.ResolvePrimaryKey().Safe(p => p.MaterializationMode == ObmeDor.Core.DomainModel.PipelineMaterializationMode.TrackChanges);

        public ObmeDor.Core.Relational.Profiling.RelationshipOrigin DetectionOrigin => _relationship.DetectionOrigin;
        public double DetectionScore => _relationship.DetectionScore;

        /// <summary>
        /// Unlike the cube view model, IsActive is stored only in this object, starts false and is
        /// never written to the relationship.
        /// </summary>
        public bool IsActive { get; set; }
        /// <summary>
        /// Cube-only settings: reads give null or false and setters discard the value, so edits to
        /// them have no effect on a flexible relationship.
        /// </summary>
        public string? HistoryRevisionInferenceColumnId { get => null; set { } }
        public string? HistoryRevisionInferenceColumnName => null;
        public RelationshipCardinality? Cardinality { get => null; set { } }
        public bool IsAttributeRelationship { get => false; set { } }
    }
}
