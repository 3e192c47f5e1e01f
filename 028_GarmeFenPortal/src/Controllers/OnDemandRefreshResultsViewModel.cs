/*
 * Turns on-demand refresh results into a view model that carries one overall evaluation, the
 * requested measure groups, per-pipeline view models and the model resource id. FromResults picks
 * the evaluation: empty measure groups come first, then the reported failure, and only when there
 * is no failure does EvaluateSupport inspect the pipelines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Query.ModelLinking;
namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public record OnDemandRefreshResultsViewModel(
        OnDemandRefreshEvaluationResult EvaluationResult,
        IReadOnlyList<string> MeasureGroups,
        IReadOnlyList<OnDemandRefreshPipelineResultsViewModel> Pipelines,
        Guid? ModelResourceId)
    {
        #region Static Methods
        
        /// <summary>
        /// The measure-group check wins over any failure, so an empty list gives NoMeasures even if
        /// the model is missing; a failure value outside the five handled cases throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static OnDemandRefreshResultsViewModel FromResults(
            OnDemandResults results,
            IReadOnlyList<string> measureGroups)
        {
            // No measures to request updates for
            var evaluationResult = measureGroups.Count == 0
                ? OnDemandRefreshEvaluationResult.NoMeasures
                : results.Failure switch
                {
                    OnDemandRefreshResultFailure.None =>
                        EvaluateSupport(results),
                    OnDemandRefreshResultFailure.MissingModel =>
                        OnDemandRefreshEvaluationResult.MissingModel,
                    OnDemandRefreshResultFailure.Unpublished =>
                        OnDemandRefreshEvaluationResult.Unpublished,
                    OnDemandRefreshResultFailure.EvaluationOutOfDate =>
                        OnDemandRefreshEvaluationResult.EvaluationOutOfDate,
                    OnDemandRefreshResultFailure.ModelAlreadyProcessing =>
                        OnDemandRefreshEvaluationResult.ModelAlreadyProcessing,
                    _ =>
                        throw new ArgumentOutOfRangeException(nameof(results.Failure))
                };
            // The pipeline results are converted and copied into a list here, whatever evaluation
            // was chosen above.
            return new OnDemandRefreshResultsViewModel(
                EvaluationResult: evaluationResult,
                MeasureGroups: measureGroups,
                Pipelines: results.Pipelines.Select(OnDemandRefreshPipelineResultsViewModel.FromResults).ToList(),
                ModelResourceId: results.ModelResourceId);
        
        }

        
        /// <summary>
        /// Evaluates whether manual refresh is supported or not.
        /// </summary>
        /// <param name="results">The results</param>
        /// <returns>Returns  <see cref="OnDemandRefreshEvaluationResult.Supported"/> if supported, otherwise  <see cref="OnDemandRefreshEvaluationResult.Unsupported"/></returns>
        public static OnDemandRefreshEvaluationResult EvaluateSupport(OnDemandResults results)
        {
            // The result is Unsupported as soon as one pipeline's evaluated support is in the
            // unsupported state; skipped pipelines count as supported, so an empty or all-skipped
            // pipeline list yields Supported.
            return results.Pipelines.None(p => p.EvaluatedSupport.Match(
                supported => false,
                unsupported => true,
                skipped => false))
                ? OnDemandRefreshEvaluationResult.Supported
                : OnDemandRefreshEvaluationResult.Unsupported;
        }
        
        #endregion
    }
    
}
