using System;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing {
    /// <summary>
    /// Row for published forecasting tables.
    /// </summary>
    public record PublishedForecastingTable(
        DomainObjectId PipelineId,
        Guid StepId,
        ForecastingResultTableId TableId);
}
