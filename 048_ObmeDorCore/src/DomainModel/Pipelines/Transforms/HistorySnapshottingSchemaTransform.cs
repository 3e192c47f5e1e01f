/*
 * Computes the output schema of history snapshotting. It keeps the input columns except the
 * history duration and is-current columns, then appends a snapshot date column when settings for
 * one exist. Both settings properties read from the object given to the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.History;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public class HistorySnapshottingSchemaTransform : ISchemaTransform
    {
        private readonly HistorySnapshottingSettings transformSettings;

        public HistorySnapshottingSchemaTransform(HistorySnapshottingSettings transformSettings)
        {
            this.transformSettings = transformSettings;
        }

        private HistorySnapshottingSettingsState SnapshottingSettings => transformSettings.SnapshottingSettings;
        private HistorySettings HistorySettings => transformSettings.HistorySettings;

        public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
        {
            return new PipelineTableSchema(TransformColumns(inputSchema));
        }

        private IEnumerable<IColumn> TransformColumns(IPipelineTableSchema inputSchema)
        {
            // Kept columns are cloned rather than passed through, and their relative order is
            // preserved.
            foreach (var column in inputSchema.Columns.Where(column => !ShouldRemoveColumn(column)))
            {
                yield return column.Clone();
            }

            // Without snapshot date settings, the output is just the input minus the two removed
            // columns.
            if (SnapshottingSettings.SnapshotDateColumnSettings != null)
            {
                yield return CreateColumn(SnapshottingSettings.SnapshotDateColumnSettings);
            }
        }

        public bool ShouldRemoveColumn(IColumn column)
        {
            // Matching is by column id, not by name, so these columns are removed even if they
            // have been renamed.
            return column.Id == HistorySettings.DurationColumnSettings.OutputColumnId ||
                   column.Id == HistorySettings.IsCurrentColumnSettings.OutputColumnId;
        }

        private static IColumn CreateColumn(HistorySnapshotDateColumnSettingsState settings)
        {
            // Unlike the SCD revision column, this column is created without a source column id.
            return new Column(settings.OutputColumnId, settings.Name, new DateDataType());
        }
    }
}
