/*
 * Searches one virtual security provider for role-member candidates matching the query text.
 * Results are sorted by friendly name, and duplicates by Name are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Collections;
using ObmeDor.UI.ModelSecurity.RoleMember;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType = LockType.ResourceSecurity)]
    [ResourceController]
    public class ModelRoleMemberSearchController : Controller
    {
        private readonly IModelSecuritySupplier _modelSecuritySupplier;

        public ModelRoleMemberSearchController(IModelSecuritySupplier modelSecuritySupplier)
        {
            _modelSecuritySupplier = modelSecuritySupplier;
        }

        public async Task<JsonNetResult<IEnumerable<IModelSecuritySearchResult>>> Search(string virtualProviderId, string query)
        {
            var searchResult = await _modelSecuritySupplier.Search(new VirtualProviderId(virtualProviderId), query, CancellationToken.None);
            // Sorting happens before DistinctBy, so de-duplication works on the
            // FriendlyName-ordered sequence. Swapping the two calls would change which duplicate
            // of a Name is met first.
            var result = searchResult.OrderBy(r => r.FriendlyName)
                .DistinctBy(r => r.Name);
            return JsonNetResult.Create(result);
        }
    }
}
