/*
 * Returns the tables covered by the current model role's schema permissions, as strings taken from
 * the role cube objects provider and sent to the client as JSON.
 */
using System.Collections.Generic;
using System.Web.Mvc;

using Pelvazo.Attributes;
using ObmeDor.Core.Security;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [TypeScriptService]
    [Lock(LockType.Read)]
    public class ModelRoleTablesController : Controller
    {
        private readonly IModelRole role;
        private readonly IRoleCubeObjectsProvider roleCubeObjectsProvider;

        public ModelRoleTablesController(
            IModelRole role,
            IRoleCubeObjectsProvider roleCubeObjectsProvider
        )
        {
            this.role = role;
            this.roleCubeObjectsProvider = roleCubeObjectsProvider;
        }

        /// <summary>
        /// The explicit type argument types the JSON result as IEnumerable&lt;string&gt;, whatever
        /// concrete type the provider returns.
        /// </summary>
        public JsonNetResult<IEnumerable<string>> Load() => JsonNetResult.Create<IEnumerable<string>>(roleCubeObjectsProvider.TablesInRole(role.Permissions.SchemaPermissions));
    }
}
