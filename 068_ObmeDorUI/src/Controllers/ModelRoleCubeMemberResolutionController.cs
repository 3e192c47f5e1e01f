/*
 * Resolves the cube members for a model role's dimension permission from one of two inputs: a
 * dropped dimension-tree node or a set of resource ids. Both actions ask the factory for a
 * resolver built for their input, call Resolve with the permission cube dimension id, and pass the
 * result to the view-model builder as a visitor. Success and failure both end up as one
 * CubeMemberResolutionResultViewModel.
 */
using System;
using System.Web.Mvc;
using ObmeDor.UI.Controllers.Helper;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType.Read)]
    [ResourceController]
    public class ModelRoleCubeMemberResolutionController : Controller
    {
        public ModelRoleCubeMemberResolutionController(IModelRoleCubeMemberResolverFactory modelRoleCubeMemberResolverFactory, ICubeMemberResolutionResultViewModelBuilder viewModelBuilder)
        {
            this.modelRoleCubeMemberResolverFactory = modelRoleCubeMemberResolverFactory;
            this.viewModelBuilder = viewModelBuilder;
        }

        /// <summary>
        /// The whole request, drop info and dimension id, is bound from the JSON body by
        /// FromJsonNetBody.
        /// </summary>
        public JsonNetResult<CubeMemberResolutionResultViewModel> ResolveFromDimensionTree([FromJsonNetBody] DimensionTreeResolutionRequest request)
        {
            return JsonNetResult.Create(modelRoleCubeMemberResolverFactory.CreateDimensionTreeNodeResolver(request.DropInfo)
                .Resolve(request.PermissionCubeDimensionId)
                .Accept<CubeMemberResolutionResultViewModel>(viewModelBuilder));
        }

        /// <summary>
        /// Here the dimension id and resource ids come as plain action parameters instead of a JSON
        /// body.
        /// </summary>
        public JsonNetResult<CubeMemberResolutionResultViewModel> ResolveFromResources(string permissionCubeDimensionId, Guid[] resourceIds)
        {
            return JsonNetResult.Create(
                modelRoleCubeMemberResolverFactory.CreateResourceResolver(resourceIds)
                    .Resolve(permissionCubeDimensionId)
                    .Accept<CubeMemberResolutionResultViewModel>(viewModelBuilder)
            );
        }

        private readonly IModelRoleCubeMemberResolverFactory modelRoleCubeMemberResolverFactory;
        private readonly ICubeMemberResolutionResultViewModelBuilder viewModelBuilder;
    }

    /// <summary>
    /// The JSON body for ResolveFromDimensionTree: DropInfo builds the resolver, and
    /// PermissionCubeDimensionId is the target it resolves against.
    /// </summary>
    public class DimensionTreeResolutionRequest
    {
        public string PermissionCubeDimensionId { get; set; }
        public QueryPartDropInfo DropInfo { get; set; }
    }
}
