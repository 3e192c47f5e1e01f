/*
 * Evaluates query conditions by computing the left and right formula values through an injected
 * formula query evaluator and comparing them with the condition's operator. Evaluate keeps state
 * across runs through the ActionArtifact: the current values become the new artifact's evaluation
 * result and are read back on the next call as the previous result, unless the condition was
 * modified after the last evaluation. Transitional conditions need that previous result to fire on
 * a false-to-true change, while state conditions look only at current values. TestEvaluate runs a
 * non-transitional evaluation and turns evaluation failures into a false result with a message
 * instead of throwing.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Serilog;
using Autofac;
using Autofac.AttributeExtensions;

using Pelvazo.Exceptions;
using Pelvazo.Collections;

using Pelvazo.Query.Filters;

using GarmeFen.Core.Resources.Events;

using GarmeFen.Resources;
using GarmeFen.Resources.Query.Filters;



namespace GarmeFen.Resources.Events.QueryConditionEvents
    {
    /// <summary>
    /// Registered once as the evaluator for QueryConditionEvent, while the implementation is
    /// written against the IQueryCondition interface.
    /// </summary>
    [SingleInstanceAttribute(As = new[] { typeof(IConditionEvaluator<QueryConditionEvent>) })]
    public class QueryConditionEventEvaluator : IConditionEvaluator<IQueryCondition>
        {
        private IFormulaQueryEvaluator QueryEvaluator { get; }

        public QueryConditionEventEvaluator(IFormulaQueryEvaluator queryEvaluator)
            {
            QueryEvaluator = queryEvaluator;
            }
        #region IConditionEvaluator Members

        public IConditionResult Evaluate(IQueryCondition condition, ActionArtifact args)
            {
            // A missing artifact is replaced by a fresh one so the rest of the method can read
            // from it.
            args ??= new ActionArtifact();

            var filterProviders = condition.FilterProviders.ToList();

            // Runs before any query is issued; in Evaluate the resulting LocalizedException is not
            // caught and reaches the caller.
            EnsureConditionIsValid(condition);

            // An edited condition discards the stored previous values, so a transitional condition
            // cannot fire on the first evaluation after a change; a stored value of another type
            // also becomes null through the as cast.
            var previousResult = ConditionChangedSinceLastEvaluation(args, condition) ? null : args.EvaluationResult.Value as QueryConditionResult;
            var currentResult = GetCurrentResult(filterProviders, condition);

            var conditionResult = new ConditionResult
                {
                IsConditionMet = IsConditionMet(previousResult, currentResult, condition),
                NewArtifact =
                    {
                    EvaluationResult = currentResult
                    }
                };
            return conditionResult;
            }

        public QueryConditionTestResult TestEvaluate(IReadOnlyCollection<IFilterProvider> filterProviders, IQueryCondition condition)
            {
            // Thrown before the try block, so this error is not converted into a failed test
            // result.
            if (condition.IsTransitional)
                throw new InvalidOperationException("Cannot test evaluate transitional conditional events");
            try
                {
                EnsureConditionIsValid(condition);

                var currentResult = GetCurrentResult(filterProviders, condition);

                // The message shows the two computed values, for example 7 and 5 for a left
                // formula of 7 against a right formula of 5.
                return new QueryConditionTestResult(IsConditionMet(null, currentResult, condition), String.Format(EventsText.Message_EvaluationResult, currentResult.LeftValue, currentResult.RightValue));
                }
            catch (LocalizedException ex)
                {
                Log.Warning(ex, "Failed test evaluation of query condition event {ResourceId}", condition.Id);

                // Prefers the exception's advanced message and falls back to the generic
                // evaluation error text.
                return new QueryConditionTestResult(false, ex.AdvancedErrorMessage ?? EventsText.Error_Evaluation);
                }
            catch (Exception ex)
                {
                Log.Warning(ex, "Failed test evaluation of conditional event {ResourceId}", condition.Id);

                return new QueryConditionTestResult(false, EventsText.Error_Evaluation);
                }
            }

        private static void EnsureConditionIsValid(IQueryCondition condition)
            {
            if (condition.LeftFormula.Components.None() || condition.RightFormula.Components.None())
                throw new LocalizedException("Query condition formula is empty", QueryConditionEventText.Error_EmptyFormula);
            }

        private static bool ConditionChangedSinceLastEvaluation(ActionArtifact args, IQueryCondition condition)
            {
            // Strictly later only: a condition modified at exactly the last evaluation time counts
            // as unchanged.
            return condition.Modified > args.LastEvaluated;
            }

        private QueryConditionResult GetCurrentResult(IReadOnlyCollection<IFilterProvider> filterProviders, IQueryCondition condition)
            {
            return new QueryConditionResult
                {
                LeftValue = Evaluate(condition.LeftFormula, filterProviders, condition),
                RightValue = Evaluate(condition.RightFormula, filterProviders, condition)
                };
            }

        private double Evaluate(Pelvazo.Query.QueryParts.Formula formula, IReadOnlyCollection<IFilterProvider> filterProviders, IQueryCondition condition)
            {
            var cell = QueryEvaluator.Evaluate(formula, filterProviders, condition.Connection);

            // A cell without a numeric value counts as 0, so an empty left cell against 5 with
            // GreaterThan gives 0 > 5, which is false.
            return cell.Content.HasNumericValue ? cell.Content.RawNumericValue : 0;
            }

        // Transitional example with GreaterThan: previous 3 vs 5 is false and current 7 vs 5 is
        // true, so the condition is met; on the next run 8 vs 5 follows a true result and is not
        // met; with no previous result it is never met.
        private static bool IsConditionMet(QueryConditionResult previousResult, QueryConditionResult currentResult, IQueryCondition condition)
            {
            // when the condition is not transitional, the truth depends only on the current result...
            if (!condition.IsTransitional)
                return ResultMeetsCondition(currentResult, condition);
            // ...otherwise it depends on comparing the truth between the previous result and the current result
            else
                return previousResult != null && !ResultMeetsCondition(previousResult, condition) && ResultMeetsCondition(currentResult, condition);
            }

        private static bool ResultMeetsCondition(QueryConditionResult result, IQueryCondition condition)
            {
            // Equal values never meet the condition: for 5 vs 5 both 5 > 5 and 5 < 5 are false.
            return condition.Operator == QueryConditionOperator.GreaterThan ? result.LeftValue > result.RightValue : result.LeftValue < result.RightValue;
            }

        #endregion
        }
    }
