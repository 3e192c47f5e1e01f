/*
 * Backs the model role screen. Load returns the injected role view model, and two actions switch
 * role security on or off in the view state and answer with the cube connection to show in the
 * dimension tree. Both the switch and the connection read go through the one
 * IModelRoleResourceViewState, and its ViewStateKey is sent back with the result.
 */
using System.Web.Mvc;

using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Models.Role;
using ObmeDor.UI.Resources;
using Pelvazo.Query.Connections;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Serialization;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

using ResourceProperties = GarmeFen.Core.Resources.ResourceProperties;
using TableType = ObmeDor.Core.DomainModel.Pipelines.Results.TableType;
using IModelServerProvider = ObmeDor.UI.Helper.IModelServerProvider;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [TypeScriptService]
    [Lock(LockType.Read)]
    public class ModelRoleController : Controller
    {
        private readonly ModelRoleResource modelRoleResource;
        private readonly ModelRoleViewModel viewModel;
        private readonly IModelServerProvider modelServerProvider;
        private readonly PublishedModelSubResourcePropertiesProvider publishedModelSubResourcePropertiesProvider;
        private readonly IModelRoleResourceViewState viewState;

        public ModelRoleController(
            ModelRoleResource modelRoleResource,
            ModelRoleViewModel modelRoleViewModel,
            IModelServerProvider modelServerProvider,
            PublishedModelSubResourcePropertiesProvider publishedModelSubResourcePropertiesProvider,
            IModelRoleResourceViewState viewState
        )
        {
            this.modelRoleResource = modelRoleResource;
            viewModel = modelRoleViewModel;
            this.modelServerProvider = modelServerProvider;
            this.publishedModelSubResourcePropertiesProvider = publishedModelSubResourcePropertiesProvider;
            this.viewState = viewState;
        }

        /// <summary>
        /// Returns the view model exactly as injected, with nothing rebuilt per call.
        /// </summary>
        public JsonNetResult<ModelRoleViewModel> Load() => JsonNetResult.Create(viewModel);

        /// <summary>
        /// The flag is written before GetConnection is called, so it is already off when the
        /// connection is fetched. RoleSecurity below does the same with the flag on.
        /// </summary>
        public JsonNetResult<DimensionTreeConnectionInfo> IgnoreSecurity()
        {
            viewState.RoleSecurityEnabled = false;
            return CreateDimensionTreeInfo(viewState.GetConnection());
        }

        public JsonNetResult<DimensionTreeConnectionInfo> RoleSecurity()
        {
            viewState.RoleSecurityEnabled = true;
            return CreateDimensionTreeInfo(viewState.GetConnection());
        }

        /// <summary>
        /// A null connection yields DimensionTreeConnectionInfo.Empty rather than null. A missing
        /// cube caption leaves CubeCaption null through the ?. operator.
        /// </summary>
        private JsonNetResult<DimensionTreeConnectionInfo> CreateDimensionTreeInfo(
            ICubeConnectionInfo connection
        ) => JsonNetResult.Create(connection is not null
            ? new DimensionTreeConnectionInfo
            {
                ContextViewStateKey = viewState.ViewStateKey,
                DataSourceId = connection.ServerConnectionInfo.Id,
                DatabaseName = connection.DatabaseName,
                DatabaseCaption = connection.DatabaseCaption,
                CubeId = connection.CubeId(),
                CubeCaption = connection.CubeCaption?.Value
            }
            : DimensionTreeConnectionInfo.Empty
        );
    }
}
