/*
 * Defines an event resource that fires on a KPI by comparing a needle value against a trigger
 * value. The needle is the KPI's Actual or a named pin, and the trigger is the Target, a boundary
 * or another pin. Evaluation loads the KPI for write, replaces its filters with this event's
 * FilterProviders, and evaluates it as the last modifier where one is recorded. Both numbers are
 * then read from the result. Non-transitional types test only the current values, while RisesAbove
 * and FallsBelow also need a previous result and fire only on a crossing. TestEvaluate runs the
 * state check on demand and turns failures into a details message, and CompatibleWith checks an
 * already computed KPI result without throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using Serilog;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Http;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Diagnosis;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Exceptions;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.Filters;
using Pelvazo.Text;

namespace GarmeFen.Resources.Events
{
    /// <summary>
    /// Serializable, with type metadata supplied by ConditionalEventTypeInfo; the interfaces let
    /// the event carry filters, report cube connections and take part in validation diagnosis.
    /// </summary>
    [Serializable, ResourceTypeInfo(typeof (ConditionalEventTypeInfo))]
    public class ConditionalEvent : PelvazoEvent, IFilterable, IHasCubeConnections, IDiagnosable, IConditionalEvent
    {
        public const string KpiConditionTypeName = "ConditionalEvent";
        /// <summary>
        /// Reserved Needle value: when Needle equals this string the KPI's Actual is read instead
        /// of searching pins, so a pin with this title is never chosen as the needle.
        /// </summary>
        public static readonly string Actual = "Actual";
        /// <summary>
        /// Reserved TriggerPoint value selecting the KPI's Target; like Actual it is matched with
        /// an exact, case-sensitive string comparison.
        /// </summary>
        public static readonly string Target = "Target";

        public ConditionalEvent()
        {
        }

        /// <summary>
        /// Either Actual or the Title of an entry in the KPI result's OtherPins; EnsureValid
        /// rejects null or empty.
        /// </summary>
        public string Needle { get; set; }
        public ConditionType ConditionType { get; set; }
        /// <summary>
        /// Either Target or the Title of an entry in the KPI result's Boundaries or OtherPins.
        /// </summary>
        public string TriggerPoint { get; set; }

        /// <summary>
        /// Derived from ConditionType, so it is not written to XML. True for RisesAbove and
        /// FallsBelow only; every other type is treated as a state condition.
        /// </summary>
        [XmlIgnore]
        public bool IsTransitional
        {
            get
            {
                switch (ConditionType)
                {
                    case ConditionType.RisesAbove:
                    case ConditionType.FallsBelow:
                        return true;
                }
                return false;
            }
        }

        public ResourceReference<Kpi> KpiResource { get; set; }

        /// <summary>
        /// Evaluates the state condition once against the current KPI and reports the outcome in
        /// details. The transitional check sits outside the try, so its InvalidOperationException
        /// reaches the caller. Inside the try, localized and invalid-operation failures are logged
        /// and return false with an error message, while any other exception propagates.
        /// </summary>
        public bool TestEvaluate(out string details)
        {
            if (IsTransitional)
            {
                throw new InvalidOperationException("Cannot test evaluate transitional conditional events");
            }
            bool result = false;
            try
            {
                EnsureValid();
                Kpi kpi = GetKpi(KpiResource);
                IKpiResult currentResult = GenerateResult(kpi);
                // Counts as no data only when both needle and trigger lack a numeric value; result
                // stays false.
                if (NoDataForKpiResult(currentResult))
                {
                    details = EventsText.Message_NoData;
                }
                else
                {
                    double currentNeedle = GetNeedleNumericValue(currentResult);
                    double currentTriggerPoint = GetTriggerNumericValue(currentResult);
                    result = IsStateConditionMet(currentNeedle, currentTriggerPoint);
                    // Shows the numbers actually compared, in the current formatting culture, so a
                    // needle without a numeric value appears as zero.
                    details = EventsText.Message_EvaluationResult.FormatWith(currentNeedle.ToString("N", CurrentCultures.Formatting), currentTriggerPoint.ToString("N", CurrentCultures.Formatting));
                }
            }
            catch (LocalizedException le)
            {
                // Prefers the exception's advanced message and falls back to the generic
                // evaluation error when it is null.
                details = le.AdvancedErrorMessage ?? EventsText.Error_Evaluation;
                Log.Warning(le, "Failed test evaluation of conditional event {ResourceId}", Id);
            }
            catch (InvalidOperationException ioe)
            {
                details = EventsText.Error_Evaluation;
                Log.Warning(ioe, "Failed test evaluation of conditional event {ResourceId}", Id);
            }
            return result;
        }

        public IConditionalEvent CloneEvent()
        {
            return (IConditionalEvent) Clone();
        }

        /// <summary>
        /// Clears both selections, so EnsureValid fails until a needle and a trigger point are
        /// chosen again.
        /// </summary>
        public void ApplyPinDefaults()
        {
            Needle = null;
            TriggerPoint = null;
        }

        public override bool CanEvaluate
        {
            get { return true; }
        }

        /// <summary>
        /// Transitional events need the previous result to decide; the others depend only on the
        /// current one.
        /// </summary>
        public override ConditionBehavior Behavior
        {
            get
            {
                return IsTransitional ? ConditionBehavior.Transition : ConditionBehavior.State;
            }
        }

        /// <summary>
        /// Replaces whatever filters the KPI carried with this event's own, so evaluation reflects
        /// only the filters saved on the event. The KPI comes from GetResourceForWrite and is
        /// changed in place.
        /// </summary>
        private IKpiResult GenerateResult(Kpi kpi)
        {
            kpi.FilterProviders.Clear();

            if (FilterProviders.Any())
            {
                // Add saved filters to Kpi
                kpi.FilterProviders.AddRange(FilterProviders);
            }

            // Force permissions evaluation as the last modifier!
            IKpiResult result;
            // With a recorded last modifier, evaluation runs inside a FakeOrgHttpContext for that
            // user and the event's organization, and disposing it ends that context. Without a
            // modifier, the surrounding context is used.
            if (Properties.ModifiedBy != null)
            {
                using (new FakeOrgHttpContext(Properties.ModifiedBy, Organization))
                {
                    result = KpiEvaluator.Evaluate(kpi, null);
                }
            }
            else
            {
                result = KpiEvaluator.Evaluate(kpi, null);
            }
            return result;
        }

        /// <summary>
        /// Loads the referenced KPI for the current user; a null result and a resource of another
        /// type both raise the localized no-KPI error.
        /// </summary>
        private Kpi GetKpi(ResourceReference<Kpi> kpiResource)
        {
            Kpi kpi = SecureResourceService.Static.GetResourceForWrite(kpiResource.Id, User.CurrentUser) as Kpi;
            if (kpi == null)
            {
                throw new LocalizedException("KPI not found", EventsText.Error_NoKpi);
            }
            return kpi;
        }

        /// <summary>
        /// Throws for the first missing setting, checked in the order needle, trigger, KPI;
        /// MemberNotNull lets the compiler treat those three as non-null afterwards.
        /// </summary>
        [MemberNotNull(nameof(Needle), nameof(TriggerPoint), nameof(KpiResource))]
        private void EnsureValid()
        {
            if (Needle.IsNullOrEmpty())
            {
                throw new LocalizedException("KPI needle not found", EventsText.Error_NoNeedle);
            }
            if (TriggerPoint.IsNullOrEmpty())
            {
                throw new LocalizedException("Trigger point not set", EventsText.Error_NoTrigger);
            }
            if (KpiResource == null)
            {
                throw new LocalizedException("KPI not found", EventsText.Error_NoKpi);
            }
        }

        /// <summary>
        /// If only one of the two values is missing, evaluation continues. The pin lookups here can
        /// already throw pin-not-found.
        /// </summary>
        private bool NoDataForKpiResult(IKpiResult currentResult)
        {
            FormattedNumber needle = GetNeedleValue(currentResult);
            FormattedNumber trigger = GetTriggerValue(currentResult);
            return !needle.HasNumericValue && !trigger.HasNumericValue;
        }

        /// <summary>
        /// State events use only currentResult; previousResult is read only for transitional ones.
        /// </summary>
        private bool IsConditionMet(IKpiResult previousResult, IKpiResult currentResult)
        {
            double currentNeedle = GetNeedleNumericValue(currentResult);
            double currentTriggerPoint = GetTriggerNumericValue(currentResult);

            if (!IsTransitional)
            {
                return IsStateConditionMet(currentNeedle, currentTriggerPoint);
            }

            double previousNeedle = GetNeedleNumericValue(previousResult);
            double previousTriggerPoint = GetTriggerNumericValue(previousResult);
            return IsTransitionalConditionMet(currentNeedle, currentTriggerPoint, previousNeedle, previousTriggerPoint);
        }

        private bool IsStateConditionMet(double currentNeedle, double currentTriggerPoint)
        {
            // Any type other than IsAbove compares with less-than. Equality never meets the
            // condition, e.g. needle 100 against trigger 100 is false either way.
            return (ConditionType == ConditionType.IsAbove) ? (currentNeedle > currentTriggerPoint) : (currentNeedle < currentTriggerPoint);
        }

        /// <summary>
        /// Fires only on a crossing: the condition must be false for the previous pair and true for
        /// the current one. E.g. RisesAbove with previous 80 vs 100 and current 120 vs 100 gives
        /// true, but a previous needle of 110 gives false because it was already above. Any type
        /// other than RisesAbove compares with less-than.
        /// </summary>
        private bool IsTransitionalConditionMet(double currentNeedle, double currentTriggerPoint, double previousNeedle, double previousTriggerPoint)
        {
            bool priorCondition = (ConditionType == ConditionType.RisesAbove) ? (previousNeedle > previousTriggerPoint) : (previousNeedle < previousTriggerPoint);
            bool currentCondition = (ConditionType == ConditionType.RisesAbove) ? (currentNeedle > currentTriggerPoint) : (currentNeedle < currentTriggerPoint);
            return !priorCondition && currentCondition;
        }

        private double GetNeedleNumericValue(IKpiResult kpiResult)
        {
            FormattedNumber needlevalue = GetNeedleValue(kpiResult);
            if (!needlevalue.HasNumericValue)
            {
                // Non-numeric values, eg. if it is deviation and an actual/target pair cant be calculated, we want them to trigger on the condition of "deviation is not of a certain value"
                return 0;
            }

            // A value that has a number but fails IsRealNumber raises an error instead of being
            // compared.
            if (!needlevalue.IsRealNumber)
            {
                throw new LocalizedException("Pin value is not a number", EventsText.Error_PinNaN);
            }
            return needlevalue.NumericValue;
        }

        private double GetTriggerNumericValue(IKpiResult kpiResult)
        {
            FormattedNumber triggervalue = GetTriggerValue(kpiResult);
            // Unlike the needle, the trigger has no zero fallback: any value failing IsRealNumber
            // throws.
            if (!triggervalue.IsRealNumber)
            {
                throw new LocalizedException("Trigger value is not a number", EventsText.Error_TriggerNaN);
            }
            return triggervalue.NumericValue;
        }

        /// <summary>
        /// Actual takes precedence; otherwise the first OtherPins entry with a matching title is
        /// used, and no match throws.
        /// </summary>
        private FormattedNumber GetNeedleValue(IKpiResult kpiResult)
        {
            if (Needle == Actual)
            {
                return kpiResult.Actual;
            }

            NamedKpiResult pin = kpiResult.OtherPins.FirstOrDefault(n => n.Title == Needle);
            if (pin == null)
            {
                throw new LocalizedException("Pin not found", EventsText.Error_PinNotFound);
            }
            return pin.Value;
        }

        private FormattedNumber GetTriggerValue(IKpiResult kpiResult)
        {
            if (TriggerPoint == Target)
            {
                return kpiResult.Target;
            }

            // Boundaries are searched before OtherPins, so a boundary shadows another pin with the
            // same title.
            NamedKpiResult pin = kpiResult.Boundaries.Concat(kpiResult.OtherPins).FirstOrDefault(n => n.Title == TriggerPoint);
            if (pin == null)
            {
                throw new LocalizedException("Pin not found", EventsText.Error_PinNotFound);
            }
            return pin.Value;
        }

        /// <summary>
        /// Adds the KPI reference to the base list when one is set, so the KPI counts as a
        /// dependency of this event.
        /// </summary>
        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            if (KpiResource == null)
            {
                return base.GetRequiredResourceReferences();
            }
            return base.GetRequiredResourceReferences().Append(KpiResource).ToArray();
        }

        /// <summary>
        /// Runs base validation first, then requires a KPI reference whose resource still exists.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            if (KpiResource == null || !KpiResource.ResourceExists)
            {
                throw new InvalidResourceStateException("KPI not found", EventsText.Error_NoKpi);
            }
        }

        /// <summary>
        /// The &amp;&amp; stops at the first failure, so details describes the needle problem when
        /// both are invalid. When the result is true, details is empty.
        /// </summary>
        public bool CompatibleWith(IKpiResult kpiResult, out string details)
        {
            if (kpiResult == null)
            {
                throw new ArgumentNullException(nameof(kpiResult));
            }
            // This is a cheap check, as we have already computed the KPI
            details = string.Empty;
            return NeedleValid(kpiResult, out details) && TriggerPointValid(kpiResult, out details);
        }

        /// <summary>
        /// Actual must be a real number; a named pin only has to exist in OtherPins, and its value
        /// is not checked here.
        /// </summary>
        private bool NeedleValid(IKpiResult kpiResult, out string details)
        {
            details = string.Empty;

            if (Needle == Actual)
            {
                // Check if Actual is a valid Pin
                if (!kpiResult.Actual.IsRealNumber)
                {
                    details = EventsText.Label_NeedleMissing.FormatWith(Actual);
                    return false;
                }
            }
            else
            {
                // Check if Needle is a valid pin
                NamedKpiResult pin = kpiResult.OtherPins.FirstOrDefault(n => n.Title == Needle);
                if (pin == null)
                {
                    details = EventsText.Label_NeedleMissing.FormatWith(Needle);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Target must be a real number; a named trigger must exist in Boundaries or OtherPins and
        /// hold a real number.
        /// </summary>
        private bool TriggerPointValid(IKpiResult kpiResult, out string details)
        {
            details = string.Empty;

            if (TriggerPoint == Target)
            {
                // Check if Target is a valid number
                if (!kpiResult.Target.IsRealNumber)
                {
                    details = EventsText.Label_TriggerPointMissing.FormatWith(Target);
                    return false;
                }
            }
            else
            {
                // Check if trigger point is a valid pin
                NamedKpiResult pin = kpiResult.Boundaries.Concat(kpiResult.OtherPins).FirstOrDefault(n => n.Title == TriggerPoint);
                if (pin == null || !pin.Value.IsRealNumber)
                {
                    details = EventsText.Label_TriggerPointMissing.FormatWith(TriggerPoint);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the KPI under a SystemUserContext rather than the calling user. With no reference
        /// or no loadable KPI the list is empty.
        /// </summary>
        public IEnumerable<ICubeConnectionInfo> Connections
        {
            get
            {
                Kpi kpi;
                using (new SystemUserContext())
                {
                    kpi = KpiResource?.ResourceForWrite;
                    return kpi is not null ? kpi.Connections : Array.Empty<ICubeConnectionInfo>();
                }
            }
        }

        /// <summary>
        /// Same set as Connections; no extra filtering is applied here.
        /// </summary>
        public IEnumerable<ICubeConnectionInfo> AccessibleConnections => Connections;

        /// <summary>
        /// Reports a missing-resource diagnosis for the KPI reference; without a reference there is
        /// nothing to diagnose.
        /// </summary>
        public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
        {
            return KpiResource != null
                ? MissingResourceDiagnosis.Diagnose([KpiResource], MissingResourceRelationship.ConditionalEventKpi)
                : Enumerable.Empty<ResourceDiagnosis>();
        }

        /// <summary>
        /// Not written to XML; GenerateResult copies these onto the KPI before each evaluation.
        /// </summary>
        [XmlIgnore]
        public List<IFilterProvider> FilterProviders { get; } = new List<IFilterProvider>();
    }
}
