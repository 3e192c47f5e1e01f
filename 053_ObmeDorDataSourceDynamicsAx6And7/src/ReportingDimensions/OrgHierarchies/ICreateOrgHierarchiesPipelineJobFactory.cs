/*
 * Declares a factory that builds an ICreatePipelineJob for one configured data source.
 */
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface ICreateOrgHierarchiesPipelineJobFactory
    {
        ICreatePipelineJob CreatePipelineJob(IConfiguredDataSource dataSource);
    }
}
