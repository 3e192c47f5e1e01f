/*
 * Builds a synthetic primary key column for a grouping aggregate step and makes it the pipeline's
 * key. The key settings are first registered on the step through the aggregation updater. The
 * pipeline's keys are then populated with that column as the primary key and every Group column as
 * an additional key. Finally, attribute analytics are enabled on the key column and set to the
 * Level display type. The key id depends only on the step id, so repeated updates of one step
 * target the same column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters {
    [SingleInstance(As = new[] { typeof( IGroupAggregateStepKeysUpdater ) })]
    public class GroupAggregateStepKeysUpdater : IGroupAggregateStepKeysUpdater {
        public GroupAggregateStepKeysUpdater( IPipelineKeysPopulator pipelineKeysPopulator ) {
            _pipelineKeysPopulator = pipelineKeysPopulator;
        }
        public void UpdateKeys( IPipeline pipeline, IAggregateStep step, IAggregationUpdater aggregationUpdater ) {
            PrimaryKeyAggregationColumnSettings primaryKeyAggregation = CreatePrimaryKeyAggregation( step );
            aggregationUpdater.SetPrimaryKeyAggregation( step, primaryKeyAggregation );

            // The primary key reference is a new Column built from the settings' id, display name
            // and data type, not a column looked up in the step schema.
            var primaryKey = new Column( primaryKeyAggregation.OutputColumnId, primaryKeyAggregation.Name.Display, primaryKeyAggregation.DataType );

            _pipelineKeysPopulator.PopulateKeys(
                pipeline,
                new LocalColumnReference( primaryKey ),
                AdditionalKeys( step )
            );
            // The analytics entry is indexed by the same output column id that was just made the
            // primary key.
            pipeline.Analytics[primaryKeyAggregation.OutputColumnId].AttributeAnalytics.Enabled = true;
            pipeline
                .Analytics[primaryKeyAggregation.OutputColumnId].AttributeAnalytics.AttributeDisplayType = AttributeDisplayType.Level;
        }

        // Each column setting aggregated as Group becomes an additional key, resolved through its
        // output column id in the step's schema.
        private static IReadOnlyList<ILocalColumnReference> AdditionalKeys( IAggregateStep step ) {
            IPipelineTableSchema schema = step.GetSchema();
            return step.AggregateSettings.ColumnSettings.Where( s => s.ColumnAggregationType == ColumnAggregationType.Group )
                .Select( c => new LocalColumnReference( schema[c.OutputColumnId] ) ).ToArray();
        }
        private static PrimaryKeyAggregationColumnSettings CreatePrimaryKeyAggregation( IAggregateStep step ) =>
            new PrimaryKeyAggregationColumnSettings(
                GetPrimaryKeyAggregationId( step.Id ),
                new DatabaseObjectName( DefaultPrimaryKeyColumnDisplayName )
            );

        // The id embeds the step id, so each aggregate step gets its own key column and the same
        // step always yields the same id, e.g. "Pelvazo_<step guid>_Key Attribute".
        internal static ColumnId GetPrimaryKeyAggregationId( Guid stepId ) =>
            new ColumnId( $"Pelvazo_{stepId.ToString()}_{DefaultPrimaryKeyColumnDisplayName}" );

        // This display name serves both as the key column's name and as the suffix of its id, so
        // changing it also changes the id produced for every step.
        private static readonly DisplayName DefaultPrimaryKeyColumnDisplayName = new DisplayName( "Key Attribute" );

        private readonly IPipelineKeysPopulator _pipelineKeysPopulator;
    }
}
