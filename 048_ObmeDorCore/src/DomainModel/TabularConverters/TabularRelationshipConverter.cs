/*
 * Rewrites one cube relationship for tabular use. The relationship's primary-key reference is
 * resolved to a destination pipeline. A relationship to a date pipeline is made active and
 * many-to-one, and its mappings are repointed from the old captioned date column to the given date
 * key column. Any other relationship becomes many-to-one and is active only when the source holds
 * measures and the destination is a pure dimension. The changed relationship is then passed to the
 * mutator.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Date.Columns;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;


namespace ObmeDor.Core.DomainModel.TabularConverters
{
    public class TabularRelationshipConverter : ITabularRelationshipConverter
    {
        private IPipelineRelationshipMutator _relationshipMutator;
        private IPipelineReferenceFactory _pipelineReferenceFactory;

        public TabularRelationshipConverter(
            IPipelineRelationshipMutator relationshipMutator,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _relationshipMutator = relationshipMutator;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }

        public void ConvertRelationship(
            IPipeline pipeline,
            ICubeRelationshipState relationship,
            IColumn dateKeyColumn)
        {
            // If there is no reference, or it doesn't resolve to a pipeline, the relationship is
            // left untouched and the mutator is not called.
            if (relationship.PrimaryKeyReferenceState == null)
                return;

            var destinationPipeline = relationship
                .PrimaryKeyReferenceState
                ?.Let(_pipelineReferenceFactory.CreatePipelineReference)
                ?.Resolve();

            if (destinationPipeline == null)
                return;

            if (destinationPipeline.Loader is IFromDateSettingsLoader)
            {
                ConvertDateRelationship(relationship, dateKeyColumn);
            }
            else
            {
                ConvertRelationship(pipeline, relationship, destinationPipeline);
            }

            // ReplaceWith runs for both branches, after the relationship object has been changed
            // in place.
            _relationshipMutator.ReplaceWith(pipeline, relationship);
        }

        private static void ConvertDateRelationship(
            ICubeRelationshipState relationship,
            IColumn dateKeyColumn)
        {
            // A new CaptionedDateColumn is created only to read the column id that old date
            // relationships map to. Mappings whose primary key has a different id keep their key.
            var oldDateColumnId = new CaptionedDateColumn().Column.Id;

            relationship.IsActive = true;
            relationship.Cardinality = RelationshipCardinality.ManyToOne;

            relationship.Mappings
                .Where(m => m.PrimaryKey.ColumnId == oldDateColumnId)
                .ForEach(m => m.PrimaryKey = new RemoteColumnReference(dateKeyColumn));
        }

        private static void ConvertRelationship(
            IPipeline pipeline,
            ICubeRelationshipState relationship,
            IPipeline destinationPipeline)
        {
            // Example: the source has its measure group enabled and at least one measure, and the
            // destination has its dimension enabled and its measure group disabled, so the
            // relationship is active. If the destination also has a measure group, the
            // relationship is inactive.
            relationship.IsActive =
                ShouldRelationshipBeActive(pipeline, destinationPipeline);

            relationship.Cardinality = RelationshipCardinality.ManyToOne;
        }

        private static bool ShouldRelationshipBeActive(
            IPipeline pipeline,
            IPipeline destinationPipeline)
        {

            var sourceMeasureGroupEnabled = 
                pipeline.Analytics.MeasureGroupEnabled 
                && pipeline.Measures().Any();

            var destinationDimensionEnabled =
                destinationPipeline.Analytics.DimensionEnabled
                && !destinationPipeline.Analytics.MeasureGroupEnabled;

            return sourceMeasureGroupEnabled && destinationDimensionEnabled;
        }
    }
}
