/*
 * Finds users of the model's organization whose full name contains the query text, ignoring case,
 * and returns them as model owner options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using ObmeDor.UI.Models;
using ObmeDor.UI.ModelSecurity.RoleMember;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType.Read)]
    [ResourceController]
    public class ModelOwnerSearchController : Controller
    {
        private readonly PelvazoUsersProvider pelvazoUsersProvider;
        private readonly IModelResource modelResource;

        public ModelOwnerSearchController(PelvazoUsersProvider pelvazoUsersProvider, IModelResource modelResource)
        {
            this.pelvazoUsersProvider = pelvazoUsersProvider;
            this.modelResource = modelResource;
        }

        public JsonNetResult<IEnumerable<ModelOwnerViewModel>> Search(string query)
        {
            // Entries with a duplicate Name are dropped and the rest are sorted by FriendlyName.
            // For example, the query "an" matches both "Anna" and "Dan".
            return JsonNetResult.Create(SearchMembers(query).DistinctBy(r => r.Name).OrderBy(r => r.FriendlyName).AsEnumerable());
        }

        private IEnumerable<ModelOwnerViewModel> SearchMembers(string query)
        {
            // The organization comes from the model resource, not from the request, so only that
            // organization's available users are searched.
            var organization = Organization.GetOrganization(modelResource.OrganizationId);

            return pelvazoUsersProvider.AvailableUsers(organization).Where(u => u.FullName.Contains(query, StringComparison.OrdinalIgnoreCase))
                                   .Select(u => new ModelOwnerViewModel(u.UserId, u.FullName));
        }

    }
}
