using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    /// <summary>
    /// Creates the jobs to add an file system pipeline for each file system table. File systems can't have multiple loaders
    /// so we just have one pipeline for each table.
    /// </summary>
    public interface IAsyncModelInitializationCreatePipelineJobsFactory
    {
        /// <summary>
        /// Returns jobs, not pipelines. A job's Pipeline is reported invalid when that job did not
        /// succeed.
        /// </summary>
        Task<IEnumerable<ICreatePipelineJob>> CreateJobs(CancellationToken cancellationToken);
    }

    /// <summary>
    /// Carries the table, the resulting pipeline and any data-source exception, so callers can show
    /// warnings for tables that failed.
    /// </summary>
    public interface ICreatePipelineJob : IJob
    {
        /// <summary>
        /// The table we are or would be creating a pipeline from.
        /// </summary>
        VirtualTableId TableId { get; }

        /// <summary>
        /// The created pipeline, if this job wasn't successful <see cref="IPipeline.IsValid"/> will return false.
        /// </summary>
        IPipeline Pipeline { get; }

        /// <summary>
        /// Only used when creating a pipeline for a specific data source that isn't supplied with a specific loader version.
        /// If we create a pipeline we can get the data source exception and show warnings.
        /// </summary>
        DataSourceException DataSourceException { get; }
    }

    public interface ICreateSourcePipelineJobFactory
    {
        /// <summary>
        /// Creates a job that will create a pipeline for a file system dataSource and table.
        /// </summary>
        ICreatePipelineJob CreatePipelineJob(VirtualTableId tableId, IConfiguredDataSource dataSource);

        /// <summary>
        /// Takes the same table and data source as CreatePipelineJob.
        /// </summary>
        ICreatePipelineJob CreateOptionalPipelineJob(VirtualTableId tableId, IConfiguredDataSource dataSource);
    }
}
