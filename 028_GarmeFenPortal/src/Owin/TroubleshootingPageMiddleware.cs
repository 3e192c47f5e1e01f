/*
 * Turns an exception thrown anywhere later in the pipeline into an error response. The error is
 * first converted to a reportable error and stored on the current HttpContext. If headers have
 * already gone out, nothing more is written and the exception goes no further. Otherwise XHR and
 * Web API requests get a JSON type-and-message body, and other requests get a Razor
 * troubleshooting page whose view depends on the cloud setting. The status code comes from an
 * HttpException, else 500.
 */
using Microsoft.Owin;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Pages;
using Pelvazo.Web.Core;
using Pelvazo.JsonSerialization;

namespace GarmeFen.Portal.Owin
{
    public class TroubleshootingPageMiddleware : IPelvazoOwinMiddleware
    {
        private readonly IErrorReporting _errorReporting;
        private readonly ITroubleshootViewModelBuilder _troubleshootViewModelBuilder;
        private readonly IOwinRazorRenderer _razorRenderer;
        private readonly IIsInCloudSetting _isIsInCloudSetting;
        private readonly IOwinPaths _owinPaths;

        public TroubleshootingPageMiddleware(IErrorReporting errorReporting,
                                             ITroubleshootViewModelBuilder troubleshootViewModelBuilder,
                                             IOwinRazorRenderer razorRenderer,
                                             IIsInCloudSetting isIsInCloudSetting,
                                             IOwinPaths owinPaths)
        {
            _errorReporting = errorReporting;
            _troubleshootViewModelBuilder = troubleshootViewModelBuilder;
            _razorRenderer = razorRenderer;
            _isIsInCloudSetting = isIsInCloudSetting;
            _owinPaths = owinPaths;
        }

        public async Task Invoke(IOwinContext context, Func<Task> next)
        {
            var headersSent = false;
            // The callback flips the local flag as soon as response headers begin sending, so the
            // catch block can tell whether the response is already committed.
            context.Response.OnSendingHeaders(_ => { headersSent = true; }, null);

            try
            {
                await next();
            }
            catch (Exception exception)
            {
                var reportableError = _errorReporting.GetReportableError(exception);
                // The reportable error is stored before the headers check, so it is recorded even
                // when no error response can be written.
                HttpContext.Current.Items["ReportableError"] = reportableError;

                // Once headers are out, the status and content type can no longer change, so the
                // method returns and the exception is not rethrown.
                if (headersSent || MonoSystemWeb.HeadersWritten(HttpContext.Current.Response))
                {
                    return;
                }

                if (context.RequestedWithXhr() || _owinPaths.IsWebApiRoute(context))
                {
                    RenderErrorResponse(context.Response, reportableError.Exception);
                }
                else
                {
                    RenderTroubleshootPage(context.Response, reportableError.Exception);
                }
            }
        }

        private void RenderTroubleshootPage(IOwinResponse response, Exception exception)
        {
            var model = _troubleshootViewModelBuilder.Build(exception);
            // The same status code is set on the response and shown in the page model.
            model.HttpErrorCode = response.StatusCode = HttpStatusCodeOf(exception);
            _razorRenderer.Render(response, $"~/Views/Error/{ViewName()}.cshtml", model);
        }

        private string ViewName()
        {
            // The cloud setting chooses between the two troubleshooting views.
            if (_isIsInCloudSetting.Value)
            {
                return "TroubleshootCloud";
            }

            return "Troubleshoot";
        }

        private static void RenderErrorResponse(IOwinResponse response, Exception exception)
        {
            response.StatusCode = HttpStatusCodeOf(exception);
            response.Write(new ErrorResponseModel(){Type = exception.GetType().FullName, Message = exception.Message}.PelvazoToClientJson());
            response.ContentType = "application/json";
        }

        /// <summary>
        /// An HttpException raised with code 404 gives 404; any other exception type gives 500.
        /// </summary>
        private static int HttpStatusCodeOf(Exception exception) => (exception as HttpException)?.GetHttpCode() ?? 500;
    }

    /// <summary>
    /// Only Type and Message are set in this file; the other fields stay null in the JSON written
    /// here.
    /// </summary>
    class ErrorResponseModel
    {
        public string Type;
        public string Message;
        public string AdvancedMessage;
        public string HelpUrl;
        public Dictionary<string, string> ClientData;
    }
}
