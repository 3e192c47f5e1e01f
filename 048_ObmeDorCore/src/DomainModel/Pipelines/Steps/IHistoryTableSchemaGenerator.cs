/*
 * Derives the shapes and queries of a history table from a pipeline and its history step.
 */
using System.Collections.Generic;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IHistoryTableSchemaGenerator
    {
        /// <summary>
        /// The column list, the full warehouse schema and the history table schema are three
        /// separate views, and only the warehouse schema takes process options.
        /// </summary>
        IReadOnlyList<WarehouseTableColumn> GenerateWarehouseSchemaColumns(IPipeline pipeline, IHistoryStep step);
        WarehouseTableSchema GenerateWarehouseSchema(IPipeline pipeline, IHistoryStep step, ModelProcessOptions processOptions);
        HistoryTableSchema GenerateSchema(IPipeline pipeline, IHistoryStep step);

        QSelect GenerateSourceQuery(IPipeline pipeline, IHistoryStep step);
        /// <summary>
        /// Only the preview query is given an input table id to select from.
        /// </summary>
        QSelect GeneratePreviewQuery(IPipeline pipeline, IHistoryStep step, ITableId inputTableId);
    }
}
