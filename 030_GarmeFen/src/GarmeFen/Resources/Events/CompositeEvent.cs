/*
 * Combines several event references into one condition and sorts them by behavior: state, time or
 * transition. Each sorting property skips references that are not usable. The event can be
 * evaluated when at least one usable child can be evaluated. Cube connections come from every
 * referenced resource, gathered under the system user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;

namespace GarmeFen.Resources.Events;

[Serializable]
public class CompositeEvent : ICondition, IFilterable, IHasCubeConnections
{
    private readonly List<ResourceReference<PelvazoEvent>> _conditions = new();

    public List<ResourceReference<PelvazoEvent>> Conditions
    {
        get { return _conditions; }
    }

    [XmlIgnore]
    public List<IFilterProvider> FilterProviders { get; } = new();

    /// <summary>
    /// True when at least one usable state condition exists and no usable time condition does.
    /// </summary>
    public bool HasStateConditionsButNoTimeConditions
    {
        get
        {
            return StateConditions.Any() && TimeConditions.None();
        }
    }

    public bool CanEvaluate
    {
        get
        {
            // An empty Conditions list gives false, so an event with no children is never
            // evaluable.
            return Conditions.Any(condition => condition.IsUsable && condition.ResourceForRead.CanEvaluate);
        }
    }

    public IEnumerable<ResourceReference<PelvazoEvent>> TransitionConditions
    {
        get
        {
            return Conditions.Where(c => c.IsUsable && c.ResourceForRead.Behavior == ConditionBehavior.Transition);
        }
    }

    public IEnumerable<ResourceReference<PelvazoEvent>> TimeConditions
    {
        get
        {
            return Conditions.Where(c => c.IsUsable && c.ResourceForRead.Behavior == ConditionBehavior.Time);
        }
    }

    public IEnumerable<ResourceReference<PelvazoEvent>> StateConditions
    {
        get
        {
            return Conditions.Where(c => c.IsUsable && c.ResourceForRead.Behavior == ConditionBehavior.State);
        }
    }

    public IEnumerable<ICubeConnectionInfo> Connections
    {
        get
        {
            // Resolving ResourceForWrite inside SystemUserContext runs the lookup as the system
            // user. ToList makes it happen before the context is disposed, not later during
            // enumeration.
            List<Resource> resources;
            using (new SystemUserContext())
            {
                resources = Conditions.Cast<IResourceReference>().Select(rr => rr.ResourceForWrite).ToList();
            }
            return resources.GetAllConnections();
        }
    }

    public IEnumerable<ICubeConnectionInfo> AccessibleConnections
    {
        get
        {
            // Reads Connections again on each call, so the system-user resolution repeats every
            // time.
            return Connections.Accessible();
        }
    }
}
