/*
 * Creates and holds the pipeline-creation jobs used while initialising the model. When the
 * bootstrapping base asks for children, it gets creation jobs from the factory. It drops every job
 * whose table already has a pipeline in the model for the configured data source. The remaining
 * jobs become the bootstrapped children and also feed CreatedPipelines. Until CreateChildrenAsync
 * runs, both of these enumerate an empty list.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using Serilog;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ObmeDor.ModelUpdating;

public class ModelInitializationJob : AsyncBootstrappingJob, IModelInitializationJob, ICreatedPipelinesProvider
{
    private readonly IAsyncModelInitializationCreatePipelineJobsFactory _modelInitializationCreatePipelineJobsFactory;
    private readonly IModelPipelineSearch _modelPipelineSearch;
    private readonly IConfiguredDataSource _dataSource;

    public ModelInitializationJob(
        IAsyncModelInitializationCreatePipelineJobsFactory modelInitializationCreatePipelineJobsFactory,
        IModelPipelineSearch modelPipelineSearch,
        IConfiguredDataSource dataSource)
    {
        _modelInitializationCreatePipelineJobsFactory = modelInitializationCreatePipelineJobsFactory;
        _modelPipelineSearch = modelPipelineSearch;
        _dataSource = dataSource;
        // Starting from an empty list means BootstrappedChildren and CreatedPipelines yield
        // nothing, rather than null, before children are created.
        CreatePipelineJobs = [];
    }

    public IReadOnlyList<ICreatePipelineJob> CreatePipelineJobs { get; private set; }

    protected override async Task CreateChildrenAsync(ILogger logger, CancellationToken cancellationToken)
    {
        var createPipelineJobs = await _modelInitializationCreatePipelineJobsFactory.CreateJobs(cancellationToken).ConfigureAwait(false);
        // Example: the factory returns jobs for tables A and B, and the model already has a
        // pipeline from A, so only B's job is kept. ToArray makes the model search run once per
        // job here, not on every later enumeration.
        CreatePipelineJobs = createPipelineJobs.Where(j => !PipelineExistsInModel(j.TableId)).ToArray();
    }

    private bool PipelineExistsInModel(Pelvazo.DataSource.Api.Common.Schema.VirtualTableId tableId) =>
        _modelPipelineSearch.FindExistingPipelines(_dataSource, tableId).Any();

    protected override IEnumerable<IJob> BootstrappedChildren => CreatePipelineJobs;

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    public IEnumerable<ObmeDor.Core.DomainModel.Pipelines.IPipeline> CreatedPipelines => 
        CreatePipelineJobs.Select(j => j.Pipeline).NotNull();
}
