using System.Linq;
using System.Net.Http;
using System.Web.Http.Controllers;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNet.OData.Routing.Conventions;

namespace ObmeDor.UI.OData
{
    /// <summary>
    /// Sends every OData path of the warehouse feed (the entity sets of the per-user model) to
    /// WarehouseODataController's one Get action; ODataWebApiConfiguration puts it ahead of the default conventions.
    /// </summary>
    internal class MatchAllRoutingConvention : IODataRoutingConvention
    {
        private const string ControllerName = "WarehouseOData";
        private const string ActionName = "Get";

        public string SelectController(ODataPath odataPath, HttpRequestMessage request) => ControllerName;

        public string SelectAction(ODataPath odataPath, HttpControllerContext controllerContext, ILookup<string, HttpActionDescriptor> actionMap) =>
            actionMap.Contains(ActionName) ? ActionName : null;
    }
}
