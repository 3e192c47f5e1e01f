/*
 * Turns exceptions into HTTP error responses for the portal, either as a JSON error model, a bare
 * message, or a troubleshooting page. Error is the hub: LastKnownError, Test and other callers
 * pass an exception in, and Error uses the error-reporting service to work out the status code and
 * the exception to report. It then picks the response format from the request headers and route.
 * The troubleshooting view is chosen by the cloud setting. Retry and UnsupportedDocumentMode both
 * reduce the URL they are given to a path and query before using it.
 */
namespace GarmeFen.Portal.Controllers
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Mvc;
    using Models;
    using GarmeFen.Core;
    using Pelvazo.Web.Core;
    using Pelvazo.Web.Core.Mvc;
    using Pelvazo.Web.Core.Routing;
    using Pelvazo.Web.Core.StyleSheets;
    using Owin;
    using Pages;
    using Pages.Diagnostics;
    using Serilog;
    using Pelvazo.Caching;
    using GarmeFen.Portal.Helpers;
    using GarmeFen.Core.Settings.New;
    using Pelvazo.Exceptions;
    using Pelvazo.Collections;
    using Pelvazo.Text;

    /// <summary>
    /// Route is marked to allow anonymous access and session state is disabled, so error pages are
    /// served without reading session data.
    /// </summary>
    [PelvazoRoute(AllowAnonymous = true)]
    [SessionState(System.Web.SessionState.SessionStateBehavior.Disabled)]
    public class ErrorController : Controller, IErrorController
    {
        private readonly ITroubleshootViewModelBuilder troubleshootViewModelBuilder;
        private readonly IErrorReporting errorReporting;
        private readonly ICacheProvider cacheProvider;
        private readonly IDataUriImageUrlBuilder imageUrlBuilder;
        private readonly ILogger logger;
        private readonly IIsInCloudSetting isInCloudSetting;
        private readonly IRequestContext requestContext;
        private readonly HttpServerUtilityBase server;

        public ErrorController(
            ITroubleshootViewModelBuilder troubleshootViewModelBuilder,
            IErrorReporting errorReporting,
            ICacheProvider cacheProvider,
            IDataUriImageUrlBuilder imageUrlBuilder,
            ILogger logger,
            IIsInCloudSetting isIsInCloudSetting,
            IRequestContext requestContext,
            HttpServerUtilityBase server)
        {
            this.troubleshootViewModelBuilder = troubleshootViewModelBuilder;
            this.errorReporting = errorReporting;
            this.cacheProvider = cacheProvider;
            this.imageUrlBuilder = imageUrlBuilder;
            this.logger = logger;
            this.isInCloudSetting = isIsInCloudSetting;
            this.requestContext = requestContext;
            this.server = server;
        }

        [HttpGet]
        public ActionResult LastKnownError()
        {
            // Takes the exception stored under "LastException" in the current user's cache; if
            // none is stored, or the entry is not an Exception, it reports an unknown error
            // instead.
            var exception = (((ICacheManager)cacheProvider.CurrentUser)["LastException"] as Exception)
                ?? new InvalidOperationException(PageText.Message_UnknownError);
            return Error(exception);
        }

        public ActionResult Error(Exception exception)
        {
            var error = errorReporting.GetReportableError(exception);
            // Without this flag IIS may replace the body below with its own custom error page.
            requestContext.Response.TrySkipIisCustomErrors = true;
            // The status is set only while headers are unsent and no error code (400 or above) is
            // already set, so an earlier error status is kept; the troubleshooting view later
            // shows whatever status the response holds.
            if (! requestContext.Response.HeadersWritten && requestContext.Response.StatusCode < 400)
            {
                requestContext.Response.StatusCode = (int)error.StatusCode;
            }
            else
            {
                // A missing controller route value is logged as "<Unknown>".
                object controller = requestContext.RouteData.Values.Get("controller") ?? "<Unknown>";
                string absolutePath = requestContext.Request.Url.AbsolutePath;
                logger.ForContext("Controller", controller).ForContext("UrlAbsolutePath", absolutePath).Warning(exception, "Cannot set StatusCode to {StatusCode}, HTTP headers have already been sent", error.StatusCode);
            }

            var requestedContentTypes = requestContext.Request.AcceptTypes;
            // AJAX requests, an Accept list naming application/json, and Web API routes all get
            // the JSON model rather than HTML.
            if (requestContext.Request.IsAjaxRequest || requestedContentTypes.Contains("application/json") ||
                requestContext.RouteData.IsWebApiRoute)
            {
                return ErrorJson(error.Exception);
            }

            // A client that identifies itself as PelvazoClient gets only the exception message as
            // plain content.
            if (requestContext.Request.Headers["X-Requested-With"] == "PelvazoClient")
            {
                return new ContentResult { Content = error.Exception.Message };
            }

            return TroubleshootView(error.Exception, requestContext.Response.StatusCode);
        }

        private static ActionResult ErrorJson(Exception exception)
        {
            // LocalizedException supplies the simple and advanced messages; for any other
            // exception Message falls back to Exception.Message and AdvancedMessage stays null.
            // ClientData is filled only for IClientDataException.
            var model = new ErrorResponseModel
            {
                Type = exception.GetType().FullName,
                Message = (exception as LocalizedException)?.SimpleErrorMessage ?? exception.Message,
                AdvancedMessage = (exception as LocalizedException)?.AdvancedErrorMessage,
                HelpUrl = HelpUrlGenerator.ForError(exception),
                ClientData = (exception as IClientDataException)?.ClientData
            };
            return JsonNetResult.Create(model);
        }

        private ActionResult TroubleshootView(Exception exception, int statusCode)
        {
            var model = troubleshootViewModelBuilder.Build(exception);
            model.HttpErrorCode = statusCode;
            return TroubleshootView(model);
        }

        [HttpPost]
        public ActionResult Retry(string originalUrl)
        {
            // Clears the server's pending error before redirecting back to the page that failed.
            server.ClearError();
            return new RedirectResult(SanitizeUrl(originalUrl));
        }

        [HttpGet]
        public ActionResult Test(int errorCode, string message)
        {
            Exception exception;
            // "user" is matched case-sensitively, while "token" and "diagnostic" ignore case. The
            // checks run in this order, so a message holding both "user" and "token" gives
            // UnauthorizedUserException; errorCode is used only in the final HttpException branch.
            if (message.Contains("user", StringComparison.InvariantCulture))
            {
                exception = new UnauthorizedUserException();
            }
            else if (message.Contains("token", StringComparison.InvariantCultureIgnoreCase))
            {
                exception = new GarmeFen.Core.TokenExpiredException();
            }
            else if (message.Contains("diagnostic", StringComparison.InvariantCultureIgnoreCase))
            {
                exception = new DiagnosticException("A diagnostic exception", new Exception("inner exception"));
            }
            else
            {
                exception = new HttpException(errorCode, message);
            }
            return Error(exception);
        }

        [HttpGet]
        public ActionResult UnsupportedDocumentMode(string originalUrl)
        {
            Uri uri;
            // The URL is cut to path and query when absolute, then HTML-encoded because the
            // message is built with a raw <br> tag.
            var sanitizedUrl = HttpUtility.HtmlEncode(Uri.TryCreate(originalUrl, UriKind.Absolute, out uri) ? uri.PathAndQuery : originalUrl);
            var model = new TroubleshootViewModel
            {
                HeadingImage = imageUrlBuilder.BuildUrl(ExclamationMarkImage),
                Heading = DiagnosticText.UnsupportedDocumentModeErrorHeading,
                Message = DiagnosticText.UnsupportedDocumentModeErrorMessage.FormatWith(sanitizedUrl) + "<br>"
                    + DiagnosticText.UnsupportedDocumentModeErrorHelpLink.FormatWith(HelpUrlGenerator.Url("E_UnsupportedDocumentMode"))
            };
            return TroubleshootView(model);
        }

        private static string SanitizeUrl(string originalUrl)
        {
            Uri uri;
            // An absolute URL keeps only path and query, so one with path /a and query ?b=1
            // redirects to /a?b=1. Any other input is HTML-encoded instead.
            return Uri.TryCreate(originalUrl, UriKind.Absolute, out uri) ? uri.PathAndQuery : HttpUtility.HtmlEncode(originalUrl);
        }

        private ViewResult TroubleshootView(TroubleshootViewModel viewModel)
        {
            // Cloud deployments get the TroubleshootCloud view; all others get the standard
            // Troubleshoot view.
            return !isInCloudSetting.Value
                ? View("~/Views/Error/Troubleshoot.cshtml", viewModel)
                : View("~/Views/Error/TroubleshootCloud.cshtml", viewModel);
        }

        private static EmbeddedImage ExclamationMarkImage
        {
            // Creates a new EmbeddedImage on each read, loaded from the assembly that holds
            // ResourceNames.
            get { return new EmbeddedImage(typeof(ResourceNames).Assembly, "GarmeFen.Portal.Pages.Images.error-exclamation-mark.png"); }
        }
    }
}
