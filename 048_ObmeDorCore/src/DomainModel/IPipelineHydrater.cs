/*
 * Rebuilds an IPipeline from its state. The references it holds are created through the factories
 * and the template hydrater passed in: pipelines, data sources, process scripts and output step
 * templates. It also takes a provider for the warehouse-reporting optimization setting.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel
{
    public interface IPipelineHydrater
    {
        IPipeline Hydrate(IPipelineState state,
                   IPipelineReferenceFactory pipelineReferenceFactory,
                   IDataSourceReferenceFactory dataSourceReferenceFactory,
                   IMutableProcessScriptReferenceFactory processScriptReferenceFactory,
                   ICommonOutputStepTemplateReferenceHydrater templateReferenceHydrater,
                   IOptimizeForWarehouseReportingProvider optimizeForWarehouseReportingProvider);
    }
}
