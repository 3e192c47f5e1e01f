/*
 * Builds update jobs for the pipelines whose loader has the configured data source as its primary
 * source. An updater is created for each such pipeline, and only pipelines whose updater reports
 * that it should update get a job. The jobs are keyed by pipeline, and the pipeline sorter's order
 * is mapped back through that key to give the returned sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Async;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating;

public class UpdatePipelineJobsFactory
{
    private readonly IDataSourcePipelineUpdaterFactory _pipelineUpdaterFactory;
    private readonly IReadOnlyModel _model;
    private readonly IConfiguredDataSource _dataSource;
    private readonly IPipelineSorter _pipelineSorter;

    public UpdatePipelineJobsFactory(IDataSourcePipelineUpdaterFactory pipelineUpdaterFactory, IReadOnlyModel model, IConfiguredDataSource dataSource, IPipelineSorter pipelineSorter)
    {
        _pipelineUpdaterFactory = pipelineUpdaterFactory;
        _model = model;
        _dataSource = dataSource;
        _pipelineSorter = pipelineSorter;
    }

    public async Task<IEnumerable<UpdatePipelineJob>> CreateJobs(CancellationToken cancellationToken)
    {
        // Null results, from pipelines needing no update, are dropped before the dictionary is
        // built, so it holds only jobs to run.
        var updatePipelineJobs = await _model.AllPipelines
            .Where(p=>p.Loader.IsPrimaryDataSource(_dataSource))
            .SelectAsync(CreateUpdatePipelineJob)
            .NotNull()
            .ToDictionaryAsync(j=>j.Pipeline, cancellationToken)
            .ConfigureAwait(false);

        // The sorter sees only pipelines that have jobs, and each pipeline it returns is looked up
        // in the dictionary. It must therefore return only pipelines it was given. The sequence is
        // lazy, so the sort runs when it is enumerated.
        return _pipelineSorter.Sort(updatePipelineJobs.Select(j=>j.Value.Pipeline)).Select(p=>updatePipelineJobs[p]);
    }

    private async ValueTask<UpdatePipelineJob?> CreateUpdatePipelineJob(IPipeline pipeline, CancellationToken cancellationToken)
    {
        // An updater is created for every matching pipeline, even one that ends up without a job.
        var pipelineUpdater = _pipelineUpdaterFactory.Create(pipeline);
        return await pipelineUpdater.ShouldUpdatePipeline(cancellationToken).ConfigureAwait(false)
            ? new UpdatePipelineJob(pipeline, pipelineUpdater)
            : null;
    }
}
