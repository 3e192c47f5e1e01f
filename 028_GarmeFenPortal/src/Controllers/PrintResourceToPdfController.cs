/*
 * Streams a printed file, usually a PDF, for the resource held in a state pocket. Print rebuilds
 * the print context from the key and refreshes the resource content. It then prints inside a
 * user-action logging scope. The response's Content-Disposition is chosen by browser. Any failure
 * is logged and ends in a null result. PrintUrlForStatePocket builds the relative URL that reaches
 * this action.
 */
using Autofac;
using Serilog;
using System;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Mvc;
using GarmeFen.Core.Logging;
using GarmeFen.Portal.Helpers.Compatibility;
using GarmeFen.Portal.Printing;
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    public class PrintResourceToPdfController : Controller
    {
        private readonly IUserAgent userAgent;
        private readonly IFilePrinter<Resource> printer;
        private readonly IUserActionLogger logger;

        private const string StatePocketKeyKey = "StatePocketKey";

        public PrintResourceToPdfController(IUserAgent userAgent, IFilePrinter<Resource> printer, IUserActionLogger logger)
        {
            this.userAgent = userAgent;
            this.printer = printer;
            this.logger = logger;
        }

        [HttpGet]
        [PelvazoRoute(null /* regex */, OrganizationRoute = true, AllowViewer = true)]
        public FileResult Print(string statePocketKey)
        {
            var context = System.Web.HttpContext.Current;
            try
            {
                var ctx = new PrintContext(statePocketKey);
                // The content is refreshed before printing, so the file reflects the resource's
                // current data.
                ctx.ResourceInstance.RefreshResourceContent();

                var result = Print(logger, printer, ctx.ResourceReference);

                // Edge is sent an attachment download; every other browser gets the file inline.
                var disposition = userAgent.Browser == KnownBrowser.Edge ? "attachment" : "inline";

                // Building the header through ContentDispositionHeaderValue formats the file name
                // as a header parameter instead of joining raw text.
                context.Response.AppendHeader("Content-Disposition", new ContentDispositionHeaderValue(disposition) { FileName = result.FileName }.ToString());

                return File(result.Data, result.MimeType);

            }
            catch (Exception ex)
            {
                // Any exception, whether from building the context, refreshing, or printing, is
                // only logged. The action then returns null, so the client gets no file and no
                // error status from this method.
                Log.Error(ex, "Resource printing failed");
            }
            return null;
        }

        private static Core.Resources.IFile Print(IUserActionLogger userActionLogger, IFilePrinter<Resource> printer, Core.Resources.IResourceReference resourceRef)
        {
            // The logging scope is disposed after the printer returns or throws, so the print
            // action is recorded around the full print call.
            using (userActionLogger.Print(resourceRef.ResourceProperties))
            {
                // A resource without a name passes null as the file name to the printer.
                return printer.Print(resourceRef.Name?.Value, resourceRef.ResourceForRead);
            }
        }

        public static string PrintUrlForStatePocket(string statePocketKey)
        {
            // The key is appended as given. The query name StatePocketKey binds to the action's
            // statePocketKey parameter because MVC model binding ignores case.
            return "PrintResourceToPdf/Print?StatePocketKey=" + statePocketKey;
        }

    }
}
