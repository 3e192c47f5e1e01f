/*
 * Chooses the job that adds pipelines to a data source from the kind of options given, and passes
 * the factory's injected services to the job it builds. Each job this factory creates shares those
 * same service instances, and the factory keeps no other state.
 */
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.UICore;

namespace ObmeDor.UI.Jobs
{
    /// <summary>
    /// One pipeline a selected table (with the tables they depend on that the model lacks), or one union
    /// pipeline over a primary table and its additional tables, as the options say.
    /// </summary>
    internal class AddPipelinesJobFactory : IAddPipelinesJobFactory
    {
        private readonly IAddPipelineJobFactory addPipelineJobFactory;
        private readonly ISourceTableDescriptionsProvider sourceTableDescriptionsProvider;
        /// <summary>
        /// Only the per-table job uses this and the model pipeline search below.
        /// </summary>
        private readonly ITableDependenciesProvider dependenciesProvider;
        private readonly IModelPipelineSearch modelPipelineSearch;

        public AddPipelinesJobFactory(IAddPipelineJobFactory addPipelineJobFactory, ISourceTableDescriptionsProvider sourceTableDescriptionsProvider,
            ITableDependenciesProvider dependenciesProvider, IModelPipelineSearch modelPipelineSearch)
        {
            this.addPipelineJobFactory = addPipelineJobFactory;
            this.sourceTableDescriptionsProvider = sourceTableDescriptionsProvider;
            this.dependenciesProvider = dependenciesProvider;
            this.modelPipelineSearch = modelPipelineSearch;
        }

        public IAddPipelinesJob CreateJob(IConfiguredDataSource dataSource, IAddPipelinesOptions addPipelinesOptions)
        {
            // The first delegate reads per-table options (SelectedTableIds) and the second reads
            // union options (PrimaryTableId and AdditionalTablesSelection), so their order must
            // match the option kinds.
            return addPipelinesOptions.Match<IAddPipelinesJob>(
                o => new AddPipelinesJob(dataSource, o.SelectedTableIds, addPipelineJobFactory, sourceTableDescriptionsProvider, dependenciesProvider, modelPipelineSearch),
                o => new AddSinglePipelineJob(dataSource, o.PrimaryTableId, o.AdditionalTablesSelection, addPipelineJobFactory, sourceTableDescriptionsProvider));
        }
    }
}
