/*
 * Starts the portal's container and routes as the running portal does, then checks the two sides
 * of a posted modeller command. Routing must send /Command/Execute to the command controller's
 * Execute action, and the command binder must resolve the command's type name. A two-step OWIN
 * chain, the troubleshooting page and then the database check, must answer before the terminal
 * handler runs: a 500 with a JSON message for an XHR call and a redirect to the database setup for
 * a browser. Send and Environment build a raw OWIN environment around a form-encoded command and
 * run the chain over it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Web;
using System.Web.Routing;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Owin;
using GarmeFen.Portal.Pages.Diagnostics;
using Microsoft.Owin;
using Microsoft.Owin.Builder;
using Moq;
using Owin;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Commands.Serialization;
using Pelvazo.Web.Core.Routing;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ModellerCommandRouteTests : IDisposable
    {
        // The container's routes are the application's route table, which other tests map again.
        public void Dispose() => RouteTable.Routes.Clear();

        // The started portal's path for a modeller command: its routes as MvcInitializer maps them, the command binder
        // the command runner uses, and the OWIN chain's error page and database check as OwinStartup orders them.
        [Fact]
        public async Task A_posted_modeller_command_is_routed_to_the_command_handler_and_a_portal_with_no_database_answers_that_it_needs_one()
        {
            // The application root and virtual path that ASP.NET reads when it resolves paths.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            // Application_Start registers its logger control itself.
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            var container = builder.Build();
            var routes = container.Resolve<RouteCollection>();
            // The attributed routes are mapped only when the named command route is absent, so
            // they are never added a second time.
            if (routes["Command.Execute"] == null)
                container.Resolve<IAttributedRouteCollector>().MapAttributedRoutes(new MvcRouteCollection(routes));
            var paths = container.Resolve<IOwinPaths>();

            const string command = "{\"$type\":\"ObmeDor.UI.Commands.AddCalculationCommand, ObmeDor.UI\",\"StepId\":\"6f1c8e0e-8a51-4f7e-9a51-2a8f0d3c4b11\",\"ColumnId\":\"Net\"}";
            // The binder takes the assembly name and the full type name.
            Assert.Equal(typeof(ObmeDor.UI.Commands.AddCalculationCommand),
                container.Resolve<ICommandSerializationBinder>().BindToType("ObmeDor.UI", "ObmeDor.UI.Commands.AddCalculationCommand"));

            // Stays null unless the terminal handler runs.
            IReadOnlyDictionary<string, object> handled = null;
            var app = new AppBuilder();
            // The order matters: the troubleshooting page wraps the database check, so it can
            // handle what the check produces.
            app.UsePelvazoMiddleware(container.Resolve<TroubleshootingPageMiddleware>());
            app.UsePelvazoMiddleware(container.Resolve<DatabaseInitializationMiddleware>());
            // The terminal handler records the route values; a call that reaches it would make
            // handled non-null.
            app.Run(c => { handled = paths.RouteData(c.Request).Values; return Task.CompletedTask; });

            // The route names the command handler (CommandController.Execute)...
            var route = paths.RouteData(new OwinContext(Environment("/Command/Execute", command, xhr: true, HttpContext.Current)).Request).Values;
            Assert.Equal(("Command", "Execute"), ((string)route["controller"], (string)route["action"]));

            // ...but with no database configured the portal answers the client's call with its own error before any
            // handler runs, and sends a browser to the database setup.
            var call = await Send(app, "/Command/Execute", command, xhr: true);
            // The XHR call gets status 500, and its JSON body's Message is the no-database text.
            Assert.Equal(500, call.Response.StatusCode);
            Assert.Equal(DiagnosticText.Error_NoDatabaseConfigured, (string)Newtonsoft.Json.Linq.JObject.Parse(Body(call))["Message"]);
            var page = await Send(app, "/Command/Execute", command, xhr: false);
            // The same post without the XHR header is redirected (302) to the initialization page.
            Assert.Equal(302, page.Response.StatusCode);
            Assert.EndsWith("/Admin/Initialization", page.Response.Headers["Location"]);
            Assert.Null(handled);
        }

        /// <summary>
        /// Reads the MemoryStream that Environment installed as the response body, decoding it as
        /// UTF-8.
        /// </summary>
        private static string Body(IOwinContext context) => System.Text.Encoding.UTF8.GetString(((MemoryStream)context.Response.Body).ToArray());

        /// <summary>
        /// Builds a minimal OWIN environment for a POST: case-insensitive headers, a form body with
        /// the command in the "serializedCommand" field, a memory response body, a no-op
        /// sending-headers hook and an optional HttpContextBase.
        /// </summary>
        private static Dictionary<string, object> Environment(string path, string body, bool xhr, HttpContext http)
        {
            var headers = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
            {
                ["Host"] = new[] { "localhost" },
                ["Content-Type"] = new[] { "application/x-www-form-urlencoded" },
            };
            // The X-Requested-With header is what tells the XHR call from the browser case.
            if (xhr)
                headers["X-Requested-With"] = new[] { "XMLHttpRequest" };
            return new Dictionary<string, object>
            {
                ["owin.RequestMethod"] = "POST", ["owin.RequestScheme"] = "http", ["owin.RequestPathBase"] = "",
                ["owin.RequestPath"] = path, ["owin.RequestQueryString"] = "",
                ["owin.RequestHeaders"] = headers,
                ["owin.RequestBody"] = new MemoryStream(System.Text.Encoding.UTF8.GetBytes("serializedCommand=" + Uri.EscapeDataString(body))),
                ["owin.ResponseHeaders"] = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase),
                ["owin.ResponseBody"] = new MemoryStream(),
                ["server.OnSendingHeaders"] = new Action<Action<object>, object>((callback, state) => { }),
                ["System.Web.HttpContextBase"] = http == null ? null : new HttpContextWrapper(http),
            };
        }

        /// <summary>
        /// Installs an HttpContext for the path while the chain runs and restores the previous one
        /// afterwards, even if the chain throws. The returned OwinContext wraps the same
        /// environment, so the response status, headers and body can be read.
        /// </summary>
        private static async Task<IOwinContext> Send(AppBuilder app, string path, string body, bool xhr)
        {
            var previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost" + path, ""), new HttpResponse(new StringWriter()));
            try
            {
                var env = Environment(path, body, xhr, HttpContext.Current);
                // The chain is built into a plain OWIN delegate on every call and invoked with the
                // environment.
                await ((Func<IDictionary<string, object>, Task>)app.Build(typeof(Func<IDictionary<string, object>, Task>)))(env);
                return new OwinContext(env);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }
    }
}
