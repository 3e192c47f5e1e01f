/*
 * Factory for a single add-pipeline job. It takes the data source, the primary table, the
 * additional tables to include and a name updater; importSourceLookups defaults to true.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.UI.Jobs;

namespace ObmeDor.UI.Jobs
{
    public interface IAddPipelineJobFactory
    {
        IAddPipelineJob CreateJob(IConfiguredDataSource dataSource, VirtualTableId primaryTableId,
            AdditionalTablesSelection additionalTablesSelection,
            PipelineNameAndDescriptionsUpdater nameAndDescriptionsUpdater, bool importSourceLookups = true);
    }
}
