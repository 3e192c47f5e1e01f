/*
 * Gathers user-defined actions from every organization's resources, running as the system user. It
 * drops conflicted resources, disabled actions and actions whose condition cannot be evaluated.
 * Each result is a Clone() of the found resource, turned into an array.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Conflicts;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.Events;

[SingleInstance(As = [typeof(IActionProvider)])]
public class ResourceActionProvider : IActionProvider
{
    private readonly IPersistenceManager persistence;
    private readonly IConflictResourceService conflictResourceService;

    public ResourceActionProvider(IPersistenceManager persistence, IConflictResourceService conflictResourceService)
    {
        this.persistence = persistence;
        this.conflictResourceService = conflictResourceService;
    }

    public IEnumerable<IAction> Actions
    {
        get
        {
            using (new SystemUserContext())
            {
                // ToArray runs the lazy query while SystemUserContext is active; returning the
                // bare query would run the searches after the context is disposed.
                return persistence.AllOrganizations.SelectMany(GetEvents).Where(r => !conflictResourceService.IsConflictedResource(r.Properties)).OfType<IAction>().Where(action => !action.Disabled && action.Condition.CanEvaluate).Select(r => ((Resource)r).Clone()).OfType<IAction>().ToArray();
            }
        }
    }

    /// <summary>
    /// Finds every resource whose type derives from IAction in one organization.
    /// </summary>
    private IEnumerable<Resource> GetEvents(Organization o) => persistence.SearchAllResources(o.Id, PersistenceLogLevel.Information, new DerivedResourceTypesFilter(typeof(IAction)));
}
