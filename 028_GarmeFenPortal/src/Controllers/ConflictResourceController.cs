/*
 * Exposes two actions that settle a conflict on the injected ConflictResource: each hands it to
 * IConflictResolver, one keeping the existing version and the other taking the incoming one.
 * Neither action returns content.
 */
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.Conflicts;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Controllers
{
    [ResourceController]
    [TypeScriptService]
    public class ConflictResourceController : Controller
    {
        private ConflictResource _conflictResource;
        private IConflictResolver _conflictResolver;

        public ConflictResourceController(ConflictResource conflictResource, IConflictResolver conflictResolver)
        {
            _conflictResource = conflictResource;
            _conflictResolver = conflictResolver;
        }

        public void UseExisting()
        {
            _conflictResolver.UseExisting(_conflictResource);
        }

        public void UseIncoming()
        {
            _conflictResolver.UseIncoming(_conflictResource);
        }
    }
}
