/*
 * Serves classification-step previews for a pipeline: rows matching chosen rules, rows left
 * unclassified, and row counts per rule. Each action resolves the step id to a classification step
 * in the injected pipeline, queries the classification explorer with that step and pipeline, and
 * wraps the result in a view model. The two preview actions also build a column id provider for
 * the step and pass the rows to the sampled preview factory with a fixed row limit. Every failure,
 * including a step that cannot be resolved, is caught and returned as an error view model instead
 * of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Classification;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Models.Preview;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Model;

namespace ObmeDor.UI.Controllers;

[Lock(LockType.Read)]
[TypeScriptService]
[ResourceController]
public class ClassificationController : Controller
{
    /// <summary>
    /// Row limit that both preview actions pass to the sampled preview factory.
    /// </summary>
    private const int SampledRowsLimit = 500;

    private readonly IClassificationExplorer classificationExplorer;
    private readonly IPipeline pipeline;
    private readonly ISampledPreviewResultViewModelFactory sampledPreviewResultViewModelFactory;
    private readonly IStepColumnIdProviderFactory stepColumnIdProviderFactory;

    public ClassificationController(
        IClassificationExplorer classificationExplorer,
        IPipeline pipeline,
        ISampledPreviewResultViewModelFactory sampledPreviewResultViewModelFactory,
        IStepColumnIdProviderFactory stepColumnIdProviderFactory)
    {
        this.classificationExplorer = classificationExplorer;
        this.pipeline = pipeline;
        this.sampledPreviewResultViewModelFactory = sampledPreviewResultViewModelFactory;
        this.stepColumnIdProviderFactory = stepColumnIdProviderFactory;
    }

    public async Task<JsonNetResult<IPreviewResultViewModel>> RowsMatchingRules(Guid stepId, IEnumerable<Guid> selectedRules, CancellationToken cancellationToken)
    {
        try
        {
            // The step lookup runs inside the try, so a missing or non-classification step ends in
            // the catch below.
            var rows = await classificationExplorer.RowsMatchingRules(GetClassificationStep(stepId), selectedRules, pipeline, cancellationToken);
            var stepColumnIdProvider = stepColumnIdProviderFactory.Create(pipeline, stepId);
            // The cast fixes the static type, so JsonNetResult.Create infers
            // IPreviewResultViewModel and matches the declared return type.
            var previewResultViewModel = (IPreviewResultViewModel)sampledPreviewResultViewModelFactory.CreatePreviewResultViewModel(stepColumnIdProvider, rows, SampledRowsLimit);
            return JsonNetResult.Create(previewResultViewModel);
        }
        catch (Exception ex)
        {
            // The explicit type argument gives the error result the same JsonNetResult type as the
            // success path.
            return JsonNetResult.Create<IPreviewResultViewModel>(new PreviewErrorViewModel(ex.FlattenMessage()));
        }
    }

    public async Task<JsonNetResult<IPreviewResultViewModel>> UnclassifiedRows(Guid stepId, CancellationToken cancellationToken)
    {
        try
        {
            var data = await classificationExplorer.UnclassifiedRows(GetClassificationStep(stepId), pipeline, cancellationToken);
            var stepColumnIdProvider = stepColumnIdProviderFactory.Create(pipeline, stepId);
            var previewResultViewModel = (IPreviewResultViewModel)sampledPreviewResultViewModelFactory.CreatePreviewResultViewModel(stepColumnIdProvider, data, SampledRowsLimit);
            return JsonNetResult.Create(previewResultViewModel);
        }
        catch (Exception ex)
        {
            return JsonNetResult.Create<IPreviewResultViewModel>(new PreviewErrorViewModel(ex.FlattenMessage()));
        }
    }

    public async Task<JsonNetResult<IRuleCountsViewModel>> RuleCounts(Guid stepId, CancellationToken cancellationToken)
    {
        try
        {
            var ruleCounts = await classificationExplorer.AllRuleClassifiedRowCounts(GetClassificationStep(stepId), pipeline, cancellationToken);
            return JsonNetResult.Create<IRuleCountsViewModel>(new RuleCountsSuccessViewModel(ruleCounts));
        }
        catch (Exception ex)
        {
            return JsonNetResult.Create<IRuleCountsViewModel>(new RuleCountsErrorViewModel(ex.FlattenMessage()));
        }
    }

    private IClassificationStep GetClassificationStep(Guid stepId)
    {
        // Throws when the indexer yields null or a step that is not an IClassificationStep; each
        // caller turns this into an error view model.
        return pipeline[stepId] as IClassificationStep ?? throw new NullReferenceException("Step is not a classification step");
    }
}
