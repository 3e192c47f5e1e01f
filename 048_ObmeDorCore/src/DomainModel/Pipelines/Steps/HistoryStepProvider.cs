/*
 * Finds a pipeline's history step, or the history step state in a saved pipeline state, by
 * matching each step on its specific kind. Only the match that wraps the step yields a value, and
 * the first such step is returned, or null when no step yields one.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

[SingleInstance(As = new[] { typeof(IHistoryStepProvider) })]
public class HistoryStepProvider : IHistoryStepProvider
{
    public IHistoryStep? GetHistoryStep(IPipeline pipeline) => pipeline.Steps
        .Select(s => s.MatchSpecific(_ => Maybe.None<IHistoryStep>(),
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            h => MaybeEx.Maybe(h),
            null,
            null,
            null,
            null)).Values().FirstOrDefault();
    public HistoryStepState? GetHistoryStep(IPipelineState pipelineState) => pipelineState.Steps
        .Select(s => s.MatchSpecific(null, null, null, null, null, null, null, 
            h => MaybeEx.Maybe(h),
            null, null, null,null, _ => Maybe.None<HistoryStepState>())).Values().FirstOrDefault();
}
