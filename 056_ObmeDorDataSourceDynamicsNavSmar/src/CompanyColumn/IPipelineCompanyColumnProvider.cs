// Written from its callers (CreateNavDimensionSetPipelineJob, DynamicsNavModelInitializationCreatePipelineJobsFactory).
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.DataSource.DynamicsNav.Smart.CompanyColumn
{
    /// <summary>
    /// The column naming the company a row of a pipeline came from, or null for a table shared by all companies.
    /// </summary>
    public interface IPipelineCompanyColumnProvider
    {
        IColumn GetCompanyColumn(IPipeline pipeline);
    }
}
