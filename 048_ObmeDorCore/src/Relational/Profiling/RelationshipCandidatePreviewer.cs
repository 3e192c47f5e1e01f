/*
 * Previews the pipelines on both sides of relationship candidates, each only after its
 * dependencies have previewed successfully. It returns the candidates whose two pipelines both
 * succeeded, paired with their preview staging tables. _lookup drives every decision: a missing
 * key means no attempt yet, a null value means failure, and a table id means success. An entry
 * stops any later attempt, so each pipeline is tried at most once per instance. Cycles, failed
 * dependencies, unsuccessful jobs and exceptions that AlwaysThrow rejects all become null entries
 * rather than errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Jobs;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling;

internal class RelationshipCandidatePreviewer(IReadOnlyModel model, IPreviewLoaderJobFactory previewLoaderJobFactory, IProcessingContextFactory processingContextFactory) : IRelationshipCandidatePreviewer
{
    private IReadOnlyModel _model = model;
    private IPreviewLoaderJobFactory _previewLoaderJobFactory = previewLoaderJobFactory;
    private IProcessingContextFactory _processingContextFactory = processingContextFactory;
    /// <summary>
    /// State shared by every method. It persists across calls to PreviewCandidates on the same
    /// instance.
    /// </summary>
    private readonly IDictionary<DomainObjectId, ITableId?> _lookup = new Dictionary<DomainObjectId, ITableId?>();

    public async Task<IEnumerable<PreviewedRelationshipCandidate>> PreviewCandidates(IReadOnlyList<RelationshipCandidate> candidates, IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken)
    {
        // DistinctBy on Id starts one walk per pipeline, even when the pipeline appears in many
        // candidates.
        var pipelines = candidates.SelectMany(c => new[] { c.FromPipeline, c.ToPipeline })
                                  .DistinctBy(c => c.Id);

        foreach (var pipeline in pipelines)
        {
            // Sequential awaits let later walks skip pipelines that earlier walks already
            // recorded.
            await PreviewPipelineWithDependencies(pipeline, warehouseOperationContext, cancellationToken).ConfigureAwait(false);
        }

        // The Where runs before the Select, so both lookup entries are non-null when a previewed
        // candidate is built.
        return candidates.Where(CandidateHasBeenSuccessfullyPreviewed)
                         .Select(CreatePreviewedRelationshipCandidateFromCandidate);
    }

    private async Task PreviewPipelineWithDependencies(IPipeline pipeline, IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken)
    {
        try
        {
            // PreviewPipelineIfNeeded previews only pipelines whose dependencies already have
            // successful entries. A pipeline visited before its dependencies is therefore marked
            // failed.
            var iterator = new TreeWalker<IPipeline>(pipeline.ToEnumerable());
            await iterator.IterateAsync(async p => await PreviewPipelineIfNeeded(p, warehouseOperationContext, cancellationToken).ConfigureAwait(false));
        }
        catch (CyclicDependencyException)
        {
            // Only the root is marked failed. Entries recorded earlier in the walk stay as they
            // are.
            MarkPipelinePreviewAsUnsuccessful(pipeline);
        }
    }

    private async Task PreviewPipelineIfNeeded(IPipeline pipeline, IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken)
    {
        // A failure entry blocks a retry just as a success entry does.
        if (PipelinePreviewHasBeenAttempted(pipeline.Id))
            return;

        // A dependency with no entry counts as unsuccessful, the same as one with a null entry.
        if (PipelineDependenciesHaveBeenSuccessfullyPreviewed(pipeline))
            await TryPreviewPipeline(pipeline, warehouseOperationContext, cancellationToken).ConfigureAwait(false);
        else
            MarkPipelinePreviewAsUnsuccessful(pipeline);
    }

    private async Task TryPreviewPipeline(IPipeline pipeline, IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken)
    {
        try
        {
            await PreviewPipeline(pipeline, warehouseOperationContext, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception e) when (!e.AlwaysThrow())
        {
            MarkPipelinePreviewAsUnsuccessful(pipeline);
        }
    }

    private async Task PreviewPipeline(IPipeline pipeline, IWarehouseOperationContext warehouseOperationContext, CancellationToken cancellationToken)
    {
        var previewContext = _processingContextFactory.CreateContextForPreview(pipeline, warehouseOperationContext.CommandExecutor, SourcePreviewSize.Regular);
        var job = _previewLoaderJobFactory.CreateJob(pipeline, previewContext, warehouseOperationContext, _model.ProfileOptions.UseProcessedDataIfAvailable);
        await job.RunAsync(Log.Logger, cancellationToken).ConfigureAwait(false);

        // Only a Success result stores the job's table id. Any other result records a failure.
        if (job.Result == JobResult.Success)
            _lookup[pipeline.Id] = job.TableId;
        else
            MarkPipelinePreviewAsUnsuccessful(pipeline);
    }

    private void MarkPipelinePreviewAsUnsuccessful(IPipeline pipeline)
    {
        // Null separates "attempted and failed" from "never attempted", which is a missing key.
        _lookup[pipeline.Id] = null;
    }

    private bool CandidateHasBeenSuccessfullyPreviewed(RelationshipCandidate candidate)
    {
        return PipelineHasBeenSuccessfullyPreviewed(candidate.FromPipeline.Id) &&
               PipelineHasBeenSuccessfullyPreviewed(candidate.ToPipeline.Id);
    }

    private bool PipelineDependenciesHaveBeenSuccessfullyPreviewed(IPipeline pipeline)
    {
        return pipeline.Dependencies.Select(p => p.Id)
                       .All(PipelineHasBeenSuccessfullyPreviewed);
    }

    private bool PipelineHasBeenSuccessfullyPreviewed(DomainObjectId pipelineId)
    {
        // ContainsKey runs first because the Dictionary indexer throws on a missing key.
        return PipelinePreviewHasBeenAttempted(pipelineId) &&
               _lookup[pipelineId] is not null;
    }

    private bool PipelinePreviewHasBeenAttempted(DomainObjectId pipelineId)
    {
        return _lookup.ContainsKey(pipelineId);
    }

    private PreviewedRelationshipCandidate CreatePreviewedRelationshipCandidateFromCandidate(RelationshipCandidate candidate)
    {
        // The null-forgiving operators rely on the CandidateHasBeenSuccessfullyPreviewed filter
        // having run first.
        return new PreviewedRelationshipCandidate(candidate, _lookup[candidate.FromPipeline.Id]!, _lookup[candidate.ToPipeline.Id]!);
    }
}
