/*
 * Updates a list of pipelines using a from-date settings loader, and creates date pipelines whose
 * loader is a from-date settings loader. A date pipeline is built either from nothing or from an
 * existing one.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.TabularConverters;

public interface ITabularPipelineConverter
{
    void UpdatePipelines(
        IReadOnlyList<IPipeline> pipelinesToUpdate,
        IFromDateSettingsLoader datePipelineLoader
    );

    IPipeline<IFromDateSettingsLoader> GenerateNewDatePipelineFromOld(
        IPipeline oldDatePipeline
    );

    IPipeline<IFromDateSettingsLoader> GenerateNewDatePipeline() ;
}
