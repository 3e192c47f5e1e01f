/*
 * Defines an event resource that watches a list of other resources for changes. The monitored
 * references are added to the event's required references and are checked for missing targets
 * during validation diagnosis. The event always behaves as a transition and always reports that it
 * can be evaluated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Resources.Diagnosis;
using Pelvazo.Query.Diagnosis;

namespace GarmeFen.Resources.Events
{
    [Serializable, ResourceTypeInfo(typeof (ResourceChangedEventTypeInfo))]
    public class ResourceChangedEvent : PelvazoEvent, IDiagnosable
    {
        public const string ResourceChangedConditionTypeName = "ResourceChangedEvent";
        /// <summary>
        /// Exposed through a get-only property, so callers add or remove monitored references on
        /// this list instead of replacing it.
        /// </summary>
        List<ResourceReference<Resource>> _resources = new List<ResourceReference<Resource>>();

        public List<ResourceReference<Resource>> Resources
        {
            get { return _resources; }
        }

        /// <summary>
        /// Every monitored resource becomes a required reference alongside the base ones.
        /// </summary>
        public override IReadOnlyList<IResourceReference> GetRequiredResourceReferences()
        {
            return base.GetRequiredResourceReferences().Concat(Resources).ToArray();
        }

        public override bool CanEvaluate
        {
            get { return true; }
        }

        public override ConditionBehavior Behavior
        {
            get { return ConditionBehavior.Transition; }
        }

        /// <summary>
        /// Checks each monitored reference for a missing resource under the monitored-resource
        /// relationship.
        /// </summary>
        public IEnumerable<ResourceDiagnosis> DiagnoseForValidation(IQueryDiagnosisContainerFactory diagnosisContainerFactory)
        {
            return MissingResourceDiagnosis.Diagnose(Resources, MissingResourceRelationship.ResourceChangedEventMonitoredResource);
        }
    }
}
