/*
 * Produces AddPipelineJob instances bound to one model and one pipeline factory. The caller
 * supplies the per-table details.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Jobs
{
    internal class AddPipelineJobFactory : IAddPipelineJobFactory
    {
        private readonly IModel model;
        private readonly IOldPipelineFactory pipelineFactory;

        public AddPipelineJobFactory(
            IModel model,
            IOldPipelineFactory pipelineFactory)
        {
            this.model = model;
            this.pipelineFactory = pipelineFactory;
        }

        /// <summary>
        /// importSourceLookups defaults to true. Callers such as AddPipelinesJob that omit it get
        /// source lookups imported for every table they add.
        /// </summary>
        public IAddPipelineJob CreateJob(IConfiguredDataSource dataSource, VirtualTableId primaryTableId, AdditionalTablesSelection additionalTablesSelection, PipelineNameAndDescriptionsUpdater nameAndDescriptionsUpdater, bool importSourceLookups = true)
        {
            return new AddPipelineJob(primaryTableId, additionalTablesSelection, model, dataSource, nameAndDescriptionsUpdater, pipelineFactory, importSourceLookups);
        }
    }
}
