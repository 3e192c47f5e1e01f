/*
 * Lists the cube dimensions covered by a model role's schema permissions, as pairs of id and
 * default caption for the client. A warehouse-only model always gets an empty list, and the
 * provider is not asked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    public class ModelRoleCubeDimensionsController : Controller
    {
        private readonly IModelRole role;
        private readonly IRoleCubeObjectsProvider roleCubeObjectsProvider;
        private readonly IWarehouseOnlyModelJudge warehouseOnlyModelJudge;

        public ModelRoleCubeDimensionsController(
            IModelRole role,
            IRoleCubeObjectsProvider roleCubeObjectsProvider,
            IWarehouseOnlyModelJudge warehouseOnlyModelJudge
        )
        {
            this.role = role;
            this.roleCubeObjectsProvider = roleCubeObjectsProvider;
            this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        }

        public JsonNetResult<IEnumerable<ModelRoleCubeDimensionViewModel>> Load() => JsonNetResult.Create(
            (warehouseOnlyModelJudge.IsWarehouseOnly()
                    ? Enumerable.Empty<CubeDimension>()
                    : roleCubeObjectsProvider.CubeDimensionsInRole(role.Permissions.SchemaPermissions)
            ).Select(CreateViewModel)
        );

        /// <summary>
        /// Only the caption's DefaultValue is used, so other values of the caption are not sent.
        /// </summary>
        private static ModelRoleCubeDimensionViewModel CreateViewModel(
            CubeDimension cubeDimension
        ) => new(cubeDimension.Id, cubeDimension.Caption.DefaultValue);
    }

    /// <summary>
    /// Serialized for each dimension: CubeDimensionId carries the dimension's Id, and Name carries
    /// its default caption.
    /// </summary>
    public record ModelRoleCubeDimensionViewModel(
        string CubeDimensionId,
        string Name
    );
}
