/*
 * Adapts a cube (ForReporting) relationship and the pipeline it belongs to into the
 * ISingleRelationshipViewModel shape for editing. Most properties read and write the relationship
 * directly. Switching the kind and changing the primary key go through updater services instead,
 * keyed by the relationship's Id. Primary-key details call ResolvePrimaryKey on each access, so
 * they follow the current primary-key pipeline. ForeignKeyName and the history revision inference
 * column lookup use the held pipeline.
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
    public class CubeRelationshipViewModel : ISingleRelationshipViewModel
    {
        private readonly ICubeRelationship _relationship;
        private readonly IPipeline _pipeline;
        private readonly IRelationshipPrimaryKeyIdUpdater _relationshipPrimaryKeyIdUpdater;
        private readonly IConvertToFlexibleRelationshipUpdater _convertToFlexibleRelationshipUpdater;
        private readonly IConvertToCubeRelationshipUpdater _convertToCubeRelationshipUpdater;

        public CubeRelationshipViewModel(
            ICubeRelationship relationship,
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
            // A default name is shown as null, so only a name the user gave appears. The setter
            // replaces the whole LocalizableString, while Description instead updates the
            // default-culture value of its existing object.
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
            // Always ForReporting for this class. Setting ForReporting still calls the cube
            // converter, and every other value, not only Flexible, converts to a flexible
            // relationship. The setter does not change what this object's own getter returns.
            get => RelationshipType.ForReporting;
            set
            {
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
            // A null value throws InvalidOperationException at value!.Value, so callers must
            // supply an id. The updater receives the foreign-key pipeline, the relationship Id and
            // the new primary-key id.
            set => _relationshipPrimaryKeyIdUpdater.UpdatePrimaryKeyPipeline(_pipeline, _relationship.Id, new DomainObjectId(value!.Value));
        }

        public string? PrimaryKeyName
        {
            get => _relationship.ResolvePrimaryKey()
                .Safe(p => p.Name.Display.DefaultCultureValue);
        }

        public string? ForeignKeyName => _pipeline.Name.Display.DefaultCultureValue;
        public bool PrimaryKeyDimensionEnabled => _relationship.ResolvePrimaryKey().Safe(p => p.Analytics.DimensionEnabled);
        public bool PrimaryKeyLiteMode => _relationship.ResolvePrimaryKey().Safe(p => p.Analytics.DimensionAnalytics.LiteMode);
        /// <summary>
        /// True only when the resolved primary-key pipeline materializes with TrackChanges.
        /// </summary>
        public bool PrimaryKeyChangeTracking => _relationship.ResolvePrimaryKey().Safe(p => p.MaterializationMode == ObmeDor.Core.DomainModel.PipelineMaterializationMode.TrackChanges);

        public ObmeDor.Core.Relational.Profiling.RelationshipOrigin DetectionOrigin => _relationship.DetectionOrigin;
        public double DetectionScore => _relationship.DetectionScore;

        public bool IsActive
        {
            get => _relationship.IsActive;
            set => _relationship.IsActive = value;
        }

        public bool IsAttributeRelationship
        {
            get => _relationship.IsAttributeRelationship;
            set => _relationship.IsAttributeRelationship = value;
        }

        public string? HistoryRevisionInferenceColumnId
        {
            get => _relationship.HistoryRevisionInferenceColumn?.ColumnId?.Value;
            // Null clears the column. Any other id is looked up in the schema of the held
            // pipeline, not the primary-key pipeline, and wrapped as a LocalColumnReference.
            set => _relationship.HistoryRevisionInferenceColumn = value == null ? null : new LocalColumnReference(_pipeline.Schema[new ObmeDor.Core.Relational.ColumnId(value)]);
        }

        public string? HistoryRevisionInferenceColumnName => _relationship.HistoryRevisionInferenceColumn?.Name;

        public RelationshipCardinality? Cardinality
        {
            get => _relationship.Cardinality;
            set => _relationship.Cardinality = value;
        }
    }
}
