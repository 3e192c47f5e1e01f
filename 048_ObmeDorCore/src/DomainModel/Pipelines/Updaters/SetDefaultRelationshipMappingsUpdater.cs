/*
 * Rebuilds the mappings of a cube relationship between a foreign-key pipeline and the pipeline
 * holding its primary key. The old mappings are saved and cleared. Those whose primary key still
 * resolves to one of the primary side's warehouse key columns are re-added with the same foreign
 * key. Each remaining warehouse key column, except history key columns, then gets a mapping to the
 * foreign-key column with the same display name. The name is matched exactly first and then
 * ignoring case, and a null reference is used when there is no match or the match is already
 * mapped.
 */
using System.Collections.Generic;
using System.Linq;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [SingleInstance(As = new[] { typeof(ISetDefaultRelationshipMappingsUpdater) })]
    public class SetDefaultRelationshipMappingsUpdater : ISetDefaultRelationshipMappingsUpdater
    {
        public SetDefaultRelationshipMappingsUpdater(IHistoryStepProvider historyStepProvider)
        {
            _historyStepProvider = historyStepProvider;
        }

        public void Update(IPipeline pipeline, ICubeRelationship relationship)
        {
            // The list copy keeps the old mappings available after ClearMappings, whatever the
            // Mappings sequence is backed by.
            var previousMappings = relationship.Mappings.ToList();
            relationship.ClearMappings();
            // Previously mapped keys are re-added first, so their foreign-key columns already
            // count as mapped when the name matching later calls ColumnIsMapped.
            AddMappingsForKeyColumnNamesThatWerePreviouslyMapped(relationship, previousMappings);
            AddMappingsForKeyColumnNamesThatWereNotPreviouslyMapped(relationship, pipeline, previousMappings);
        }

        static void AddMappingsForKeyColumnNamesThatWerePreviouslyMapped(ICubeRelationship relationship,
                                                                         IEnumerable<ICubeRelationshipMapping> previousMappings)
        {
            var pkPipeline = relationship.ResolvePrimaryKey();
            var pkSchema = pkPipeline.Schema;
            var primaryKeyColumns = pkPipeline.WarehouseKeyColumns(pkSchema);

            // Mappings whose primary key no longer resolves to a warehouse key column are dropped.
            // Kept mappings are rebuilt against the column as resolved in the current schema.
            foreach (var mapping in previousMappings.Where(m => primaryKeyColumns.Contains(m.PrimaryKey.Resolve(pkSchema))))
            {
                relationship.AddMapping(CreateMapping(mapping.ForeignKey, mapping.PrimaryKey.Resolve(pkSchema)));
            }
        }

        void AddMappingsForKeyColumnNamesThatWereNotPreviouslyMapped(ICubeRelationship relationship, IPipeline fkPipeline, IEnumerable<ICubeRelationshipMapping> previousMappings)
        {
            var pkPipeline = relationship.ResolvePrimaryKey();
            var pkSchema = pkPipeline.Schema;
            var primaryKeyColumns = pkPipeline.WarehouseKeyColumns(pkSchema);

            var existingPkColumns = previousMappings.Select(m => m.PrimaryKey.Resolve(pkSchema));
            var existingHistoryPkColumns =
                GetHistoryKeys(pkPipeline).Select(id => pkSchema[id]).NotNull();

            // Removes previously mapped key columns and history key columns. For example, keys Id
            // and Rev, where Rev is a history revision column and neither was mapped before, leave
            // only Id to match by name. Except also removes duplicates.
            var pkColumnsWithoutMapping = primaryKeyColumns.Except(existingPkColumns).Except(existingHistoryPkColumns);
            foreach (var pkColumn in pkColumnsWithoutMapping)
            {
                var fkColumnWithSameName = fkPipeline.Schema.GetColumnByName(pkColumn.Name.Display) ?? fkPipeline.Schema.GetColumnByNameIgnoreCase(pkColumn.Name.Display);
                // A foreign-key column that is already mapped gets a null reference, so name
                // matching never maps the same foreign-key column twice.
                ILocalColumnReference fkColumn = fkColumnWithSameName == null || ColumnIsMapped(relationship, fkColumnWithSameName)
                                                 ? new NullLocalColumnReference()
                                                 : new LocalColumnReference(fkColumnWithSameName);

                relationship.AddMapping(CreateMapping(fkColumn, pkColumn));
            }
        }

        IEnumerable<ColumnId> GetHistoryKeys(IPipeline pipeline)
        {
            var historyStep = _historyStepProvider.GetHistoryStep(pipeline);

            // Each kind of history settings contributes its revision column id, plus its
            // compensating or snapshot date column id for those kinds. When there is no history
            // step the null-conditional yields null, and an empty sequence is returned.
            var historyKeys = historyStep?.ReportingSettings.Match(
                (HistoryScdSettings settings) => new[] { settings.HistorySettings.RevisionColumnSettings.OutputColumnId },
                (HistoryCompensatingSettings settings) => new[] { settings.HistorySettings.RevisionColumnSettings.OutputColumnId, settings.CompensatingColumnSettings?.OutputColumnId },
                (HistorySnapshottingSettings settings) => new[] { settings.HistorySettings.RevisionColumnSettings.OutputColumnId, settings.SnapshotDateColumnSettings?.OutputColumnId }
            );

            return historyKeys ?? Enumerable.Empty<ColumnId>();
        }

        static bool ColumnIsMapped(ICubeRelationship relationship, IColumn column)
        {
            // Checks the relationship's mappings as they are now, including those added earlier in
            // the same rebuild.
            return
                relationship.Mappings.Select(m => m.ForeignKey.ColumnId)
                            .Contains(column.Id);
        }

        static RelationshipMapping CreateMapping(ILocalColumnReference fkColumn, IColumn pkColumn)
        {
            return new RelationshipMapping(fkColumn, new RemoteColumnReference(pkColumn));
        }

        readonly IHistoryStepProvider _historyStepProvider;
    }
}
