/*
 * Immutable record gathering what is known about one pipeline's warehouse table: its domain id and
 * display name, the derived pipeline name, table id, column schema, key columns, calculated
 * columns and semifinal schema.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

public record PipelineTableInformation(
    DomainObjectId Id,
    LocalizableString DisplayName,
    IPipelineName DerivedPipelineName,
    NamedTableId TableId,
    IReadOnlyList<WarehouseTableColumn> TableSchema,
    IReadOnlyList<IColumn> TableKeys,
    IReadOnlyList<CalculatedColumn> CalculatedColumns,
    IPipelineTableSchema SemifinalSchema);
