/*
 * Summarizes lookup transform settings for one pipeline. It first builds, from that pipeline, a
 * relationship provider reference and a parent-pipeline judge, and uses them to hydrate the raw
 * settings. It then resolves the pipeline's parameters and builds a summary provider chain for
 * this call. Finally it summarizes each hydrated column setting against the given input schema.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

public class LookupTransformSummaryProvider : ILookupTransformSummaryProvider
{
    private ILookupColumnReferenceResolver _lookupColumnReferenceResolver;
    private ILookupTransformSettingsHydrater _lookupTransformSettingsHydrater;
    private IPipelineReferenceFactory _pipelineReferenceFactory;
    private IPipelineParametersProvider _pipelineParametersProvider;

    public LookupTransformSummaryProvider(
        ILookupColumnReferenceResolver lookupColumnReferenceResolver,
        ILookupTransformSettingsHydrater lookupTransformSettingsHydrater,
        IPipelineReferenceFactory pipelineReferenceFactory,
        IPipelineParametersProvider pipelineParametersProvider)
    {
        _lookupColumnReferenceResolver = lookupColumnReferenceResolver;
        _lookupTransformSettingsHydrater = lookupTransformSettingsHydrater;
        _pipelineReferenceFactory = pipelineReferenceFactory;
        _pipelineParametersProvider = pipelineParametersProvider;
    }

    public IWarehouseTransformSettingSummary SummarizeSettings(IPipeline pipeline, LookupTransformSettings settings, IPipelineTableSchema inputSchema)
    {
        // The relationship reference is built from the pipeline's state and the judge from its id.
        // Hydration therefore resolves references relative to the pipeline being summarized.
        var relationshipProviderReference = new InstanceRelationshipProviderReference(pipeline.State);
        var isParentPipelineJudge = new IsParentPipelineJudge(pipeline.Id);

        var hydratedSettings = _lookupTransformSettingsHydrater
            .Hydrate(settings, relationshipProviderReference, isParentPipelineJudge, _pipelineReferenceFactory);

        // The parameter resolver depends on this pipeline, so the path-part summary provider that
        // uses it is built per call instead of being injected.
        var parameterResolver = new ParameterResolver(_pipelineParametersProvider.ParametersFor(pipeline));

        var summaryProvider = new LookupSettingSummaryProvider(new CreatingOutputColumnSettingSummaryProvider(), new LookupPathPartSettingSummaryProvider(parameterResolver), _lookupColumnReferenceResolver);

        // Summarizes the hydrated settings, not the raw ones passed in. ToList evaluates all
        // column summaries now, in column order.
        return new LookupTransformSettingSummary(hydratedSettings.ColumnSettings.Select(m =>
            summaryProvider.SummarizeSettings(m, inputSchema)).ToList());
    }
}
