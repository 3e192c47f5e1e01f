/*
 * Evaluates a composite event by running each of its child events through a shared condition
 * evaluator and combining the outcomes. Evaluate reads the previous artifact as a map from child
 * Id to that child's last artifact. It validates the event, removes entries for children no longer
 * listed, then runs the transition, time and state groups of children. EvaluateConditions updates
 * that map in place and records every child result on the shared result object. The updated map
 * becomes the new artifact that the next call receives.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Resources.PublicationRules;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Query.Filters;

namespace GarmeFen.Resources.Events
{
	[SingleInstance(As = new[] { typeof(IConditionEvaluator<CompositeEvent>) })]
	public class CompositeEventEvaluator : IConditionEvaluator<CompositeEvent>
	{
		// Used for every child event, whatever its concrete type.
		private readonly IConditionEvaluator conditionEvaluator;

		public CompositeEventEvaluator(IConditionEvaluator conditionEvaluator)
		{
			this.conditionEvaluator = conditionEvaluator;
		}

		public IConditionResult Evaluate(CompositeEvent condition, ActionArtifact args)
		{
			var conditionResult = new CompositeEventEvaluationResult {IsConditionMet = false};
			
			if (args == null)
			{
				args = new ActionArtifact();
			}
			// A missing or differently typed stored value starts an empty map, so every child is
			// then evaluated without a previous artifact.
			var evaluationResults = args.EvaluationResult.Value as SerializableDictionary<Guid, ActionArtifact> ??
									new SerializableDictionary<Guid, ActionArtifact>();
			// Runs before any child is evaluated, so a state-only event fails without touching the
			// map.
			EnsureValidState(condition);
			var activeEvents = condition.Conditions.Select(r => r.Id);
			// Extract gets a predicate matching keys that are not among the current children's
			// Ids, so artifacts of children removed from the event are taken out of the stored
			// map.
			evaluationResults.Extract(kv => !activeEvents.Contains(kv.Key));

			if (condition.Conditions.Any())
			{
				// The event is met when any transition condition is met, or when any time
				// condition is met and, if state conditions exist, one of those is met too. For
				// example, with no transition met, one time condition met and two state
				// conditions, neither met, the result is false. State conditions are evaluated,
				// and their stored artifacts refreshed, only when a time condition was met.
				conditionResult.IsConditionMet = EvaluateConditions(conditionResult, evaluationResults, condition.TransitionConditions, condition.FilterProviders);
				var timeConditionsMet = EvaluateConditions(conditionResult, evaluationResults, condition.TimeConditions, condition.FilterProviders);
				if (timeConditionsMet && condition.StateConditions.Any())
				{
					conditionResult.IsConditionMet |= EvaluateConditions(conditionResult, evaluationResults, condition.StateConditions, condition.FilterProviders);
				}
				else
				{
					conditionResult.IsConditionMet |= timeConditionsMet;
				}
			}

			conditionResult.NewArtifact = new ActionArtifact(evaluationResults);

			return conditionResult;
		}

		private bool EvaluateConditions(CompositeEventEvaluationResult compositeEventEvaluationResult, SerializableDictionary<Guid, ActionArtifact> conditionResults, IEnumerable<ResourceReference<PelvazoEvent>> conditionsOfType, IReadOnlyList<IFilterProvider> filterProviders)
		{
			var eventConditionMet = false;
		
			// ResourceForWrite is used because the filter providers of each child are overwritten
			// below.
			foreach (var condition in conditionsOfType.Select(c => c.ResourceForWrite))
			{
				try
				{
					if (condition is IFilterable filterable)
					{
						// Each child gets exactly the composite's filter providers, replacing any
						// left from an earlier evaluation.
						filterable.FilterProviders.Clear();
						filterable.FilterProviders.AddRange(filterProviders);
					}
					var oldResult = conditionResults.GetOrDefault(condition.Id);
					// A child edited after its last evaluation starts again from an empty artifact
					// instead of its stale one.
					if (oldResult != null && oldResult.LastEvaluated < condition.Modified)
					{
						oldResult = new ActionArtifact();
					}
					var conditionResult = conditionEvaluator.Evaluate(condition, oldResult);
					compositeEventEvaluationResult.ChildConditionResults.Add(conditionResult);
					// Only the first met child of each group is passed to AddConditionMet, but
					// every child is still evaluated and its artifact stored.
					if (!eventConditionMet && conditionResult.IsConditionMet)
					{
						compositeEventEvaluationResult.AddConditionMet(condition);
					}
					eventConditionMet = eventConditionMet || conditionResult.IsConditionMet;

					conditionResults[condition.Id] = conditionResult.NewArtifact;
				}
				catch (Exception ex)
				{
					// Any failure is rethrown wrapped with the failing child's Id, so the whole
					// evaluation stops and no new artifact is produced.
					throw new ConditionFailedException(new ResourceReference<PelvazoEvent>(condition.Id, null), ex);
				}
			}

			return eventConditionMet;
		}

		private static void EnsureValidState(CompositeEvent condition)
		{
			if (condition.HasStateConditionsButNoTimeConditions)
			{
				throw new ConditionFailedException(
					new ResourceReference<PelvazoEvent>(condition.StateConditions.First().Id, null),
					new LocalizedException(
						"State-based conditional event does not contain any scheduled event conditions",
						PublicationRuleResourceText.Error_StateConditionalEventWithoutScheduled));
			}
		}
	}
}
