/*
 * Exposes copilot tools over HTTP, but only while the portal switch is on: one route lists the
 * tools available to the caller and a catch-all route invokes one tool by name. Both routes are
 * flagged to allow API users and a single organization. Each request builds a fresh CopilotContext
 * from the current user, so both lookup and listing depend on who is calling. Bad arguments,
 * argument exceptions and malformed JSON from an invocation come back as 400 responses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Autofac.AttributeExtensions;
using Microsoft.Extensions.AI;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Copilot;

namespace GarmeFen.Portal.Api.AIToolsApi {

	[SingleInstance(As = new[] { typeof(IWebApiConfiguration) })]
	class AIToolsApiConfiguration : IWebApiConfiguration {

		public void Configure(HttpConfiguration configuration) {
			// When the switch is off no routes are mapped, so neither action can be reached.
			if (!PortalSwitch.AIToolsApi.Enabled) return;

			configuration.Routes.MapHttpRoute("AITools", "api/ai/tools", new { controller = "AIToolsApi", action = "GetTools" });
			SetApiUserTokens(configuration, "AITools");

			// The catch-all parameter takes the rest of the path, slashes included: api/ai/a/b
			// gives toolName "a/b". This route is mapped after the listing route, so api/ai/tools
			// resolves to GetTools first.
			configuration.Routes.MapHttpRoute("AIToolsInvoke", "api/ai/{*toolName}", new { controller = "AIToolsApi", action = "Post" });
			SetApiUserTokens(configuration, "AIToolsInvoke");
		}

		private static void SetApiUserTokens(HttpConfiguration configuration, string routeName) {
			var route = configuration.Routes[routeName];
			route.DataTokens["allowApiUser"] = true;
			route.DataTokens["singleOrganization"] = true;
		}

	}

	public class AIToolsApiController : ApiController {

		private readonly ICopilotToolProvider tools;
		private readonly IUserProvider userProvider;

		public AIToolsApiController(ICopilotToolProvider tools, IUserProvider userProvider) {
			this.tools = tools;
			this.userProvider = userProvider;
		}

		public async Task<IHttpActionResult> Post(string toolName, CancellationToken cancellationToken) {

			var tool = tools.GetAIFunction(toolName, ApiRequestContext);
			// A null lookup returns 404 before the request body is read.
			if (tool == null) throw new Pelvazo.Web.Core.Api.ApiException(System.Net.HttpStatusCode.NotFound, "Tool not found.");

			try {
				var jsonBody = await Request.Content.ReadAsStringAsync().ConfigureAwait(false);

				// An empty body becomes an empty argument set. Otherwise the body must be a JSON
				// object. An array or scalar makes the dictionary deserialization throw
				// JsonException, which becomes a 400 below. Values arrive as JsonElement rather
				// than CLR types.
				var arguments = new AIFunctionArguments((jsonBody.IsNullOrEmpty() ? new Dictionary<string, object>() : JsonSerializer.Deserialize<Dictionary<string, object>>(jsonBody)));

				var result = await tool.InvokeAsync(arguments, cancellationToken).ConfigureAwait(false);

				// Uses the same copilot serializer options as the tool listing, so both responses
				// share one JSON shape.
				var content = JsonSerializer.Serialize(result, GarmeFen.Core.Resources.Serialization.JsonSerializationOptions.ForCopilot);

				return ResponseMessage(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { Content = new System.Net.Http.StringContent(content, System.Text.Encoding.UTF8, "application/json") });
			}
			catch (GarmeFen.Core.Copilot.InvalidToolUsageException e) {
				// Only these three exception types are turned into 400 responses. Any other
				// exception propagates unchanged.
				throw new Pelvazo.Web.Core.Api.ApiException(System.Net.HttpStatusCode.BadRequest, e.Message);
			}
			catch (ArgumentException e) {
				throw new Pelvazo.Web.Core.Api.ApiException(System.Net.HttpStatusCode.BadRequest, e.Message);
			}
			catch (JsonException e) {
				throw new Pelvazo.Web.Core.Api.ApiException(System.Net.HttpStatusCode.BadRequest, e.Message);
			}

		}

		public IHttpActionResult GetTools() {

			var jsonString = JsonSerializer.Serialize(tools.AIFunctionsForRequest(ApiRequestContext).Select(t => new { t.Name, t.Description, inputSchema = t.JsonSchema, t.ReturnJsonSchema }).ToList(), GarmeFen.Core.Resources.Serialization.JsonSerializationOptions.ForCopilot);

			return ResponseMessage(new System.Net.Http.HttpResponseMessage(System.Net.HttpStatusCode.OK) { Content = new System.Net.Http.StringContent(jsonString, System.Text.Encoding.UTF8, "application/json") });

		}

		/// <summary>
		/// Builds a new context on every access, using whichever user the provider reports at that
		/// moment.
		/// </summary>
		private CopilotContext ApiRequestContext => new CopilotContext { User = userProvider.User, IsApiRequest = true, CopilotEnabledReports = true };
		
	}

}
