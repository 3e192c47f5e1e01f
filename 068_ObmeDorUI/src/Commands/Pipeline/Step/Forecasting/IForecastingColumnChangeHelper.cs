/*
 * Cascades the replacement of one column by another through a forecasting step within its
 * pipeline.
 */
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.UI.Commands.Pipeline.Step.Forecasting {
    public interface IForecastingColumnChangeHelper {
        void CascadeColumnChanges(Core.DomainModel.Pipelines.IPipeline pipeline, Core.DomainModel.Pipelines.Steps.IForecastingStep step, ColumnId oldColumn, ColumnId newColumn);
    }
}
