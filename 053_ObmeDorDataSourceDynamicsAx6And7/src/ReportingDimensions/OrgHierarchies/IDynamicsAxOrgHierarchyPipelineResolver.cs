/*
 * Declares lookups keyed on a numeric org-hierarchy id and a data source. One finds the matching
 * IPipeline, and the other reports whether it was created.
 */
using Pelvazo.FeatureSwitching;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface IDynamicsAxOrgHierarchyPipelineResolver
    {
        IPipeline FindPipeline(long orgHierarchyId, IConfiguredDataSource dataSource);
        bool IsPipelineCreated(long orgHierarchyId, IConfiguredDataSource dataSource);
    }
}
