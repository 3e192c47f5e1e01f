/*
 * Sends a request to the create-organization page when its route is an entry path, it is not
 * allowed pre-startup and no organizations exist. Every other request continues down the pipeline.
 * The persistence manager is cast to IOrganizations, so it must implement that interface or the
 * cast throws.
 */
using System;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using Pelvazo.Collections;
using Microsoft.Owin;

namespace GarmeFen.Portal.Owin
{
    public class EnsureOrganizationExistsMiddleware : IPelvazoOwinMiddleware
    {
        private readonly IPersistenceManager _persistence;
        private readonly IOwinPaths _paths;

        public EnsureOrganizationExistsMiddleware(IPersistenceManager persistence, IOwinPaths paths)
        {
            _persistence = persistence;
            _paths = paths;
        }

        public async Task Invoke(IOwinContext context, Func<Task> next)
        {
            if (_paths.IsEntryPath(context) && !_paths.IsAllowedPreStartup(context) && ((IOrganizations)_persistence).AllOrganizations.None())
            {
                context.RedirectToAppPath("/Admin/CreateOrganization");
            }
            else
            {
                await next();
            }
        }
    }
}
