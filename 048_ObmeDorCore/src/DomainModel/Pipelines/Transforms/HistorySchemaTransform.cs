/*
 * Builds the output schema of a history step from an input schema and the history settings. Each
 * tracked column listed in the settings is taken from the input schema by its output column id and
 * cloned with that entry's update options. After those come five newly created columns, in a fixed
 * order: revision, revision start, revision end, is current and duration. Input columns not listed
 * in the settings are left out.
 */
using System.Collections.Generic;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
    public class HistorySchemaTransform: ISchemaTransform
    {
        private readonly HistorySettings _settings;


        public HistorySchemaTransform(HistorySettings settings)
        {
            _settings = settings;
        }


        public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
        {
            var columns = TransformColumns(inputSchema);

            var pipelineTableSchema = new PipelineTableSchema(columns);
            return pipelineTableSchema;
        }


        /// <summary>
        /// The result is a lazy iterator, so the input-schema lookups run only when the schema
        /// enumerates it. Tracked columns keep the order of ColumnTrackingTypes and always come
        /// before the five created columns.
        /// </summary>
        private IEnumerable<IColumn> TransformColumns(IPipelineTableSchema inputSchema)
        {
            foreach (var historyColumn in _settings.ColumnTrackingTypes)
            {
                yield return CreateOverriddenColumn(historyColumn, inputSchema);
            }

            yield return CreateColumn(_settings.RevisionColumnSettings);
            yield return CreateColumn(_settings.RevisionStartColumnSettings);
            yield return CreateColumn(_settings.RevisionEndColumnSettings);
            yield return CreateColumn(_settings.IsCurrentColumnSettings);
            yield return CreateColumn(_settings.DurationColumnSettings);
        }


        private static IColumn CreateOverriddenColumn(HistoryColumnSettings historyColumn, IPipelineTableSchema inputSchema)
        {
            // The input schema must contain the output column id of every tracked column, because
            // the clone is made from that existing column.
            return inputSchema[historyColumn.OutputColumnId].CloneAndUpdate(historyColumn.ColumnUpdateOptions);
        }

        private static IColumn CreateColumn(ICreatingOutputHistoryColumnSettings settings)
        {
            return new Column(settings.OutputColumnId, settings.Name, settings.DataType);
        }
    }
}
