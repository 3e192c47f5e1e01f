/*
 * Answers whether a pipeline's data always full-loads; the nullable bool allows null as well as
 * true or false.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IPipelineDataAlwaysFullLoadsJudge
    {
        bool? DataAlwaysFullLoads(IPipeline pipeline);
    }
}
