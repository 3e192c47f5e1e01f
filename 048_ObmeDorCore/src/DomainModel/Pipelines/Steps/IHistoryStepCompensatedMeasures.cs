/*
 * Answers yes or no for one column of a pipeline.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface IHistoryStepCompensatedMeasures
    {
        bool IsCompensatedMeasure(IPipeline pipeline, IColumn column);
    }
}
