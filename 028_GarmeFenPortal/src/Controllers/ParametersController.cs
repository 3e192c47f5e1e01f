/*
 * Sends the query's top-level parameters to the client as JSON and applies edits the client sends
 * back. Index asks the container for its top-level query parts and has the factory turn them into
 * client parameters. Update parses one parameter, searches those same top-level parts for the
 * template instance whose id it carries, copies the value into that instance and flags it
 * modified. Both actions go through the one injected container, so they share its query state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controls.QueryParameters.SimpleParameters;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [PelvazoRoute(OrganizationRoute = true, AllowViewer = true), ResourceController, Lock]
    public class ParametersController : Controller
    {
        private readonly IQueryPartContainer queryPartContainer;
        private readonly IClientParameterFactory clientParameterFactory;

        public ParametersController(IQueryPartContainer queryPartContainer, IClientParameterFactory clientParameterFactory)
        {
            this.queryPartContainer = queryPartContainer;
            this.clientParameterFactory = clientParameterFactory;
        }

        [CreateNewViewState]
        public JsonNetResult<IEnumerable<ClientParameter>> Index()
        {
            var templatesInstances = queryPartContainer.TopLevelQueryParts();
            // ToList builds the whole list before it is serialized, so the factory's sequence is
            // enumerated exactly once.
            var parameters = clientParameterFactory.Create(templatesInstances).ToList();
            return JsonNetResult.Create<IEnumerable<ClientParameter>>(parameters);
        }

        /// <summary>
        /// Update changes template instances, so it asks for a write lock instead of using the
        /// class-level Lock.
        /// </summary>
        [Lock(LockType.Write)]
        public void Update(string parameterJson)
        {
            ClientParameter parameter = parameterJson.LegacyParseJson<ClientParameter>();
            // An unknown id, or a match that is not a TypedTemplateInstance, skips the body, so
            // the update is silently ignored.
            if (QueryPart.FindQueryPart(queryPartContainer.TopLevelQueryParts(), parameter.TemplateInstanceId) is TypedTemplateInstance templateInstance)
            {
                parameter.SetValue(templateInstance);
                // The modified flag is set only after the value has been written.
                templateInstance.SetModified(true);
            }
        }
    }
}
