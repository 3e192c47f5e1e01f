/*
 * Creates a first data gateway for the organization when a system administrator asks for one, and
 * answers with a success or error response object serialized as JSON. The action checks the name,
 * then asks the repository whether the organization already has any gateway. Only when it has none
 * does it build one with the factory and store it, and both repository calls use the organization
 * injected in the constructor. Any exception inside the action becomes an error response, so the
 * client still gets a JSON body.
 */
using System;
using System.Linq;
using System.Threading;
using System.Web.Mvc;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using ObmeDor.Core.DataGateways;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.Resources;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace ObmeDor.UI.Controllers
{
    [PelvazoRoute(OrganizationRoute = true, AllowAnonymous = true)]
    [SystemAdministratorsOnly]
    [Lock(LockType.None)]
    public class DataGatewayAdminController : Controller
    {
        private readonly IDataGatewayRepository datagatewayRepository;
        private readonly IDataGatewayFactory gatewayFactory;
        private readonly Organization organization;

        public DataGatewayAdminController(
            IDataGatewayRepository gatewayRepository,
            IDataGatewayFactory gatewayFactory,
            Organization organization)
        {
            datagatewayRepository = gatewayRepository;
            this.gatewayFactory = gatewayFactory;
            this.organization = organization;
        }

        public JsonNetResult<ISolutionUpgradeResponse> CreateDefaultGateway(string gatewayName)
        {
            try
            {
                // A null or empty name is rejected before any repository call is made.
                if (gatewayName.IsNullOrEmpty())
                {
                    return JsonResult(new SolutionUpgradeErrorResponse("You must specify a non-empty value for the gateway name"));
                }

                // An existing gateway counts as success, so calling again once a gateway exists
                // creates no second one.
                if (datagatewayRepository.All(organization.TypedId, CancellationToken.None).Any())
                {
                    return JsonResult(new SolutionUpgradeSuccessResponse("A gateway already exists, no need to create another"));
                }

                var dataGateway = gatewayFactory.Create(gatewayName);
                datagatewayRepository.Create(dataGateway, organization.TypedId, CancellationToken.None);
                //Reply back to the client
                return JsonResult(new SolutionUpgradeSuccessResponse("Gateway created"));
            }
            catch (Exception e)
            {
                // The exception's message is appended to the text sent back to the client.
                return JsonResult(new SolutionUpgradeErrorResponse("Unexpected error has occurred " + e.Message));
            }
        }

        private static JsonNetResult<ISolutionUpgradeResponse> JsonResult(ISolutionUpgradeResponse response)
        {
            return new JsonNetResult<ISolutionUpgradeResponse>(response, JsonSerializer.Create());
        }
    }
}
