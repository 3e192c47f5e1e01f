/*
 * Serves folder view models as JSON for one organization and one profile supplied through the
 * constructor. Each action picks a folder ID (a requested one, the profile's personal folder or
 * the organization's public folder) and hands it to the view model builder. Favorites use a
 * separate builder method that takes no folder ID.
 */
using System;
using System.Web.Mvc;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Models;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [ResourceController]
    public class FolderController : Controller
    {
        private readonly IFolderViewModelBuilder _viewModelBuilder;
        private readonly Organization _organization;
        private readonly IOrganizationScopedProfile _profile;

        public FolderController(
            IFolderViewModelBuilder viewModelBuilder,
            Organization organization, IOrganizationScopedProfile profile)
        {
            _viewModelBuilder = viewModelBuilder;
            _organization = organization;
            _profile = profile;
        }

        [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
        [CreateNewViewState]
        public JsonNetResult<FolderViewModel> Load(Guid id)
        {
            return JsonNetResult.Create(_viewModelBuilder.Create(id));
        }

        [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
        [CreateNewViewState]
        public JsonNetResult<FolderViewModel> Personal()
        {
            // A profile without a personal folder gets FolderViewModel.Empty instead of a builder
            // call, so the client still receives a view model.
            return JsonNetResult.Create(_profile.PersonalFolder == null
                ? FolderViewModel.Empty
                : _viewModelBuilder.Create(_profile.PersonalFolder.Id));
        }

        [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
        [CreateNewViewState]
        public JsonNetResult<FolderViewModel> Public()
        {
            return JsonNetResult.Create(_viewModelBuilder.Create(_organization.PublicFolder.Id));
        }

        [PelvazoRoute(null, OrganizationRoute = true, AllowViewer = true)]
        [CreateNewViewState]
        public JsonNetResult<FolderViewModel> Favorites()
        {
            // CreateFavorites takes no ID, so what goes into this model is decided inside the
            // builder.
            return JsonNetResult.Create(_viewModelBuilder.CreateFavorites());
        }
    }
}
