// Written from SageX3CreatePipelineJobFactory and its caller SageX3ModelInitializationCreatePipelineJobsFactory.
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    public interface ISageX3CreatePipelineJobFactory
    {
        /// <summary>A job creating the source pipeline of one Sage X3 table.</summary>
        ICreatePipelineJob CreateSageX3PipelineJob(VirtualTableId tableId, IConfiguredDataSource dataSource);

        /// <summary>A job creating the pipeline over the dimensions table, which the dimensions' own pipelines start from.</summary>
        ICreateDimensionsPipelineJob CreateSageX3DimensionsPipelineJob(IConfiguredDataSource dataSource);
    }

    /// <summary>The job creating the pipeline over the Sage X3 dimensions table.</summary>
    public interface ICreateDimensionsPipelineJob : ICreatePipelineJob
    {
    }
}
