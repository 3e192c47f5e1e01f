/*
 * Gates each request on application initialization. Routes allowed before startup go straight on
 * without calling the initializer. Every other request asks the initializer whether work is needed
 * and branches on the result. The request continues when no initialization is needed or it has
 * just started. A pending confirmation sends the user to the upgrade page. An upgrade requirement
 * or a too-old database throws, so the request never reaches later middleware.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using GarmeFen.Portal.Helpers.Logging;
using GarmeFen.Portal.Pages.Diagnostics;
using Microsoft.Owin;

namespace GarmeFen.Portal.Owin
{
    public class ApplicationInitializationMiddleware : IPelvazoOwinMiddleware
    {
        private readonly IApplicationInitializer _applicationInitializer;
        private readonly IOwinPaths _paths;

        public ApplicationInitializationMiddleware(IApplicationInitializer applicationInitializer, IOwinPaths paths)
        {
            _applicationInitializer = applicationInitializer;
            _paths = paths;
        }

        public async Task Invoke(IOwinContext context, Func<Task> next)
        {
            // Checked first so pre-startup routes, such as /signalr in OwinPaths, never call
            // InitializeIfRequired.
            if (_paths.IsAllowedPreStartup(context))
            {
                await next();
                return;
            }

            // Any result not named below falls to default and throws ArgumentOutOfRangeException.
            switch (_applicationInitializer.InitializeIfRequired(false))
            {
                case InitializationResult.NoInitializationRequired:
                case InitializationResult.InitializationStarted:
                    await next();
                    break;

                case InitializationResult.ConfirmationRequired:
                    PromptUser(context);
                    break;

                case InitializationResult.ApplicationRequiresUpgrade:
                    throw new ApplicationUpgradeRequiredException();

                case InitializationResult.DatabaseIsTooOld:
                    throw new DatabaseIsTooOldException();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static void PromptUser(IOwinContext context)
        {
            // XHR callers get an HttpException with status 500 and a Reason entry instead of a
            // redirect to an HTML page.
            if (context.RequestedWithXhr())
            {
                throw new HttpException((int)HttpStatusCode.InternalServerError, DiagnosticText.Error_UpgradeRequired)
                {
                    Data =
                    {
                        { "Reason", "Upgrade required" }
                    }
                };
            }

            // The return URL is the full absolute request URI, so after the upgrade page the user
            // can be sent back where they started.
            context.RedirectToAppPath("/Admin/Upgrade", context.Request.CreateReturnUrlQueryString());
        }
    }
}
