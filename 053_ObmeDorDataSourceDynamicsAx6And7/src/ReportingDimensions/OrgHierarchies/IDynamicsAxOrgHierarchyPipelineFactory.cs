/*
 * Declares the synchronous creation of a pipeline with an IFromPipelineLoader for one org
 * hierarchy of a configured data source.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface IDynamicsAxOrgHierarchyPipelineFactory
    {
        IPipeline<IFromPipelineLoader> Create(DynamicsAxOrgHierarchy orgHierarchy, IConfiguredDataSource dataSource);
    }
}
