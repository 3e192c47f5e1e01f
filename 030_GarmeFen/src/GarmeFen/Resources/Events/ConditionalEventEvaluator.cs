/*
 * Decides whether a KPI-based conditional event fires by evaluating its KPI and comparing a chosen
 * needle value with a chosen trigger value. Non-transitional events fire whenever the comparison
 * currently holds. Transitional events fire only when it goes from not holding on the stored
 * previous result to holding on the new one. For transitional events Evaluate may only store a
 * baseline, or may skip evaluation when the judge reports no cube was processed since the last
 * run. The KPI result is stored in the returned artifact so the next call can compare against it.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Http;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Security;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Kpis;
using Pelvazo.Exceptions;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Query;
using Pelvazo.Text;

namespace GarmeFen.Resources.Events
{
	[SingleInstance(As = new[] { typeof(IConditionEvaluator<ConditionalEvent>) })]
	public class ConditionalEventEvaluator : IConditionEvaluator<ConditionalEvent>
	{
		
		private readonly IKpiRequiresRegenerationJudge kpiRequiresRegenerationJudge;

		public ConditionalEventEvaluator( IKpiRequiresRegenerationJudge kpiRequiresRegenerationJudge)
		{
			this.kpiRequiresRegenerationJudge = kpiRequiresRegenerationJudge;
		}

		public IConditionResult Evaluate(ConditionalEvent condition, ActionArtifact args)
		{
			if (args == null)
			{
				args = new ActionArtifact();
			}
			EnsureValid(condition);

			// LastEvaluatedTime comes from the incoming artifact, so it is the time of the
			// previous evaluation, not of this one.
			var conditionResult = new ConditionalEventEvaluationResult { IsConditionMet = false, LastEvaluatedTime = args.LastEvaluated, EventLastModifiedTime = condition.Modified };
			var kpi = GetKpi(condition);
			conditionResult.KpiLastModifiedTime = kpi.Modified;
			// A transitional event without a usable baseline only records the current KPI result
			// and returns unmet; the transition can first fire on a later call. FailReason stays
			// as NeedInitializeEvaluationResult set it.
			if (condition.IsTransitional && NeedInitializeEvaluationResult(condition, args, kpi, conditionResult))
			{
				var result = GenerateResult(condition, kpi);

				if (NoDataForKpiResult(condition, result))
				{
					// When neither value has data, null is stored instead of an empty KPI result.
					conditionResult.NewArtifact.EvaluationResult.Value = null;
				}
				else
				{
					conditionResult.NewArtifact.EvaluationResult.Value = result;
					conditionResult.NeedleValue = GetNeedleValue(condition, result).FormattedValue;
					conditionResult.TriggerPointValue = GetTriggerValue(condition, result).FormattedValue;
				}
				return conditionResult;
			}

			var previousResult = args.EvaluationResult.Value as IKpiResult;

			if (previousResult != null && condition.IsTransitional)
			{
				conditionResult.LastNeedleValue = GetNeedleValue(condition, previousResult).FormattedValue;
				conditionResult.LastTriggerPointValue = GetTriggerValue(condition, previousResult).FormattedValue;
				// When no cube behind the KPI was processed after the last evaluation, the old
				// artifact is passed on unchanged, keeping its timestamp and result, and the event
				// is unmet.
				if (!kpiRequiresRegenerationJudge.KpiRequiresRegeneration(kpi, args.LastEvaluated, conditionResult))
				{
					conditionResult.NewArtifact = args;
					conditionResult.FailReason = ConditionalEventEvaluationFailReason.TransitionalButNoCubeChangedAfterLastEvaluation;
					return conditionResult;
				}
			}

			var currentResult = GenerateResult(condition, kpi);
			if (NoDataForKpiResult(condition, currentResult))
			{
				Log.Information("No data for KPI {KpiId} on conditional event {ResourceId}", kpi.Id, condition.Id);
				// Without data, the previous result is carried forward so a later transitional
				// comparison still has a baseline.
				conditionResult.NewArtifact.EvaluationResult.Value = previousResult;
				conditionResult.FailReason = ConditionalEventEvaluationFailReason.NoDataForKpiResult;
				return conditionResult;
			}

			conditionResult.NewArtifact.EvaluationResult.Value = currentResult;
			conditionResult.NeedleValue = GetNeedleValue(condition, currentResult).FormattedValue;
			conditionResult.TriggerPointValue = GetTriggerValue(condition, currentResult).FormattedValue;
			conditionResult.IsConditionMet = IsConditionMet(condition, previousResult, currentResult);
			if (!conditionResult.IsConditionMet)
			{
				conditionResult.FailReason = ConditionalEventEvaluationFailReason.ConditionNotMet;
			}
			return conditionResult;
		}

		// A transitional event needs a fresh baseline when nothing is stored, or the event or its
		// KPI was modified after the last evaluation. The checks run in that order and the first
		// match sets FailReason.
		private static bool NeedInitializeEvaluationResult(ConditionalEvent condition, ActionArtifact args, Kpi kpi, ConditionalEventEvaluationResult conditionResult)
		{
			if (!args.EvaluationResult.HasValue)
			{
				conditionResult.FailReason = ConditionalEventEvaluationFailReason.TransitionalButNoPreviousResult;
				return true;
			}
			if (condition.Modified > args.LastEvaluated)
			{
				conditionResult.FailReason = ConditionalEventEvaluationFailReason.TransitionalButEventModifiedAfterLastEvaluation;
				return true;
			}
			if (kpi.Modified > args.LastEvaluated)
			{
				conditionResult.FailReason = ConditionalEventEvaluationFailReason.TransitionalButKpiModifiedAfterLastEvaluation;
				return true;
			}
			return false;
		}

		private static IKpiResult GenerateResult(ConditionalEvent condition, Kpi kpi)
		{
			// The KPI is the writable instance, so filters from an earlier evaluation are cleared
			// before this event's filters are applied.
			kpi.FilterProviders.Clear();
			if (condition.FilterProviders.Any())
			{
				kpi.FilterProviders.AddRange(condition.FilterProviders);
			}
			
			// When the event records who last modified it, the KPI is evaluated while a
			// FakeOrgHttpContext for that user and the event's organization is in scope. The
			// context is disposed once evaluation returns.
			if (condition.Properties.ModifiedBy != null)
			{
				using (var fakeHttpContext = new FakeOrgHttpContext(condition.Properties.ModifiedBy, condition.Organization))
				{
					return KpiEvaluator.Evaluate(kpi, null);
				}
			}
			else
			{
				return KpiEvaluator.Evaluate(kpi, null);
			}
		}

		private static Kpi GetKpi(ConditionalEvent condition)
		{
			// Fetched with the current user; a missing resource, or one that is not a Kpi, becomes
			// a localized error.
			var kpi = SecureResourceService.Static.GetResourceForWrite(condition.KpiResource.Id, User.CurrentUser) as Kpi;
			if (kpi == null)
			{
				throw new LocalizedException("KPI not found", EventsText.Error_NoKpi);
			}
			return kpi;
		}

		private static void EnsureValid(ConditionalEvent condition)
		{
			if (condition.Needle.IsNullOrEmpty())
			{
				throw new LocalizedException("KPI needle not found", EventsText.Error_NoNeedle);
			}
			if (condition.TriggerPoint.IsNullOrEmpty())
			{
				throw new LocalizedException("Trigger point not set", EventsText.Error_NoTrigger);
			}
			if (condition.KpiResource == null)
			{
				throw new LocalizedException("KPI not found", EventsText.Error_NoKpi);
			}
		}

		private static bool NoDataForKpiResult(ConditionalEvent condition, IKpiResult currentResult)
		{
			// This counts as no data only when both values lack a number. If just one is missing,
			// evaluation goes on, and a missing needle is read as 0 by GetNeedleNumericValue.
			var needleValue = GetNeedleValue(condition, currentResult);
			var triggerValue = GetTriggerValue(condition, currentResult);
			return !needleValue.HasNumericValue && !triggerValue.HasNumericValue;
		}

		private static bool IsConditionMet(ConditionalEvent condition, IKpiResult previousResult, IKpiResult currentResult)
		{
			var currentNeedle = GetNeedleNumericValue(condition, currentResult);
			var currentTriggerPoint = GetTriggerNumericValue(condition, currentResult);

			if (!condition.IsTransitional)
			{
				return IsStateConditionMet(condition, currentNeedle, currentTriggerPoint);
			}


			var previousNeedle = GetNeedleNumericValue(condition, previousResult);
			var previousTriggerPoint = GetTriggerNumericValue(condition, previousResult);
			return IsTransitionalConditionMet(condition, currentNeedle, currentTriggerPoint, previousNeedle, previousTriggerPoint);
		}

		// Comparisons are strict, so a needle equal to the trigger point meets neither condition
		// type. Any ConditionType other than IsAbove is tested as below.
		private static bool IsStateConditionMet(ConditionalEvent condition, double currentNeedle, double currentTriggerPoint)
		{
			return condition.ConditionType == ConditionType.IsAbove ? currentNeedle > currentTriggerPoint : currentNeedle < currentTriggerPoint;
		}

		// With IsAbove, a previous needle of 8 against a trigger of 10 was not above; a current 12
		// against 10 is, so the result is true. Had the previous needle been 11, the result would
		// be false.
		private static bool IsTransitionalConditionMet(ConditionalEvent condition, double currentNeedle, double currentTriggerPoint, double previousNeedle, double previousTriggerPoint)
		{
			bool wasConditionMet = condition.ConditionType == ConditionType.IsAbove ? previousNeedle > previousTriggerPoint : previousNeedle < previousTriggerPoint;
			bool isConditionMet = condition.ConditionType == ConditionType.IsAbove ? currentNeedle > currentTriggerPoint : currentNeedle < currentTriggerPoint;
			return !wasConditionMet && isConditionMet;
		}

		// A needle without a numeric value is read as 0; a value that is present but not a real
		// number throws.
		private static double GetNeedleNumericValue(ConditionalEvent condition, IKpiResult kpiResult)
		{
			var needleValue = GetNeedleValue(condition, kpiResult);
			if (!needleValue.HasNumericValue)
			{
				return 0;
			}
			if (!needleValue.IsRealNumber)
			{
				throw new LocalizedException("Pin value is not a number", EventsText.Error_PinNaN);
			}
			return needleValue.NumericValue;
		}

		// Unlike the needle, a trigger without a numeric value is not defaulted to 0; only
		// IsRealNumber is checked.
		private static double GetTriggerNumericValue(ConditionalEvent condition, IKpiResult kpiResult)
		{
			var triggerValue = GetTriggerValue(condition, kpiResult);
			if (!triggerValue.IsRealNumber)
			{
				throw new LocalizedException("Trigger value is not a number", EventsText.Error_TriggerNaN);
			}
			return triggerValue.NumericValue;
		}

		// The Actual sentinel selects the KPI's actual value. Otherwise the needle names one of
		// the other pins by title, and a missing match throws.
		private static FormattedNumber GetNeedleValue(ConditionalEvent condition, IKpiResult kpiResult)
		{
			if (condition.Needle == ConditionalEvent.Actual)
			{
				return kpiResult.Actual;
			}
			var matchingNeedle = kpiResult.OtherPins.FirstOrDefault(n => n.Title == condition.Needle);
			if (matchingNeedle == null)
			{
				throw new LocalizedException("Pin not found", EventsText.Error_PinNotFound);
			}
			return matchingNeedle.Value;
		}

		// The Target sentinel selects the KPI target. Otherwise boundaries are searched before
		// other pins, so a boundary wins when both share a title.
		private static FormattedNumber GetTriggerValue(ConditionalEvent condition, IKpiResult kpiResult)
		{
			if (condition.TriggerPoint == ConditionalEvent.Target)
			{
				return kpiResult.Target;
			}
			var matchingTrigger = kpiResult.Boundaries.Concat(kpiResult.OtherPins).FirstOrDefault(n => n.Title == condition.TriggerPoint);
			if (matchingTrigger == null)
			{
				throw new LocalizedException("Pin not found", EventsText.Error_PinNotFound);
			}
			return matchingTrigger.Value;
		}
	}
}
