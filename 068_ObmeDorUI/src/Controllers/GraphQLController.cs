/*
 * Handles POSTed GraphQL requests for an organization route under a read-only lock. It builds
 * execution options from the body's query text, variables and operation name, together with the
 * injected schema and listener. It runs them through the document executer and returns the
 * ExecutionResult. The result is written by a Json.NET serializer set up with GraphQL's result and
 * error converters.
 */
using System.Collections.Concurrent;
using System.Web.Mvc;
using GraphQL;
using GraphQL.Execution;
using ObmeDor.UI.Controllers.GraphQL;
using Pelvazo.Attributes;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Model;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace ObmeDor.UI.Controllers
{
    [PelvazoRoute(null, OrganizationRoute = true)]
    [LockAttribute(LockType.ReadOnly)]
    [TypeScriptService]
    public class GraphQLController : Controller
    {
        private readonly BIAppSchema schema;
        private readonly IDocumentExecuter documentExecuter;
        private readonly IDocumentExecutionListener documentListener;

        public GraphQLController(BIAppSchema schema, IDocumentExecuter documentExecuter, IDocumentExecutionListener documentListener)
        {
            this.schema = schema;
            this.documentExecuter = documentExecuter;
            this.documentListener = documentListener;
        }

        [HttpPost]
        public async Task<JsonNetResult<ExecutionResult>> Query([FromJsonNetBody] GraphQLQuery query)
        {
            // A body that does not bind to a GraphQLQuery is rejected here, before any execution.
            if (query == null) { throw new ArgumentNullException(nameof(query)); }

            var options = new ExecutionOptions
            {
                Schema = schema,
                Query = query.Query,
                Variables = query.Variables?.ToObject<Dictionary<string, object?>>()?.ToInputs(),
                OperationName = query.OperationName,
                Listeners = { documentListener },
            };

            // Query and resolver errors are reported in the result's Errors, not thrown, and are
            // then serialized alongside the data.
            var result = await this.documentExecuter.ExecuteAsync(options);

            // GraphQL 8's ExecutionResult carries no Json.NET converter of its own: its Json.NET package's converters write it.
            var serializer = Newtonsoft.Json.JsonSerializer.Create(new Newtonsoft.Json.JsonSerializerSettings
            {
                Converters = { new global::GraphQL.NewtonsoftJson.ExecutionResultJsonConverter(), new global::GraphQL.NewtonsoftJson.ExecutionErrorJsonConverter(new ErrorInfoProvider()) },
            });
            // The serializer is passed with the result so the response uses the GraphQL converters
            // rather than default settings.
            return new JsonNetResult<ExecutionResult>(result, serializer);
        }
    }

    /// <summary>
    /// This is the JSON request body. Variables stays a raw JObject until Query converts it. Query
    /// reads OperationName, Query and Variables.
    /// </summary>
    public class GraphQLQuery
    {
        public string? OperationName { get; set; }
        public string? NamedQuery { get; set; }
        public string? Query { get; set; }
        public Newtonsoft.Json.Linq.JObject? Variables { get; set; }
    }
}
