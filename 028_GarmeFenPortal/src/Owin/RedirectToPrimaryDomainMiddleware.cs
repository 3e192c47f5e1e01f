/*
 * OWIN middleware that redirects a request to the configured external URL's host, scheme and port
 * when several conditions hold and the request arrived on a different host. Otherwise the request
 * passes unchanged to the next middleware. Each decision is logged at Verbose together with every
 * input that led to it.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Owin;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Helpers;
using ILogger = Serilog.ILogger;

namespace GarmeFen.Portal.Owin
{
    public class RedirectToPrimaryDomainMiddleware : IPelvazoOwinMiddleware
    {
        private readonly ExternalUrl _externalUrl;
        private readonly IIsInCloudSetting _inCloud;
        private readonly IOwinPaths _owinPaths;
        private readonly ILogger _log;

        public RedirectToPrimaryDomainMiddleware(ExternalUrl externalUrl, IIsInCloudSetting inCloud, IOwinPaths owinPaths,
            ILogger log)
        {
            _externalUrl = externalUrl;
            _inCloud = inCloud;
            _owinPaths = owinPaths;
            _log = log;
        }

        public async Task Invoke(IOwinContext context, Func<Task> next)
        {
            var redirectToPrimaryDomainEnabled = PortalSwitch.RedirectToPrimaryDomain.Enabled;
            var isInCloud = _inCloud.Value;
            var isEntryPath = _owinPaths.IsEntryPath(context);
            var requestHost = context.Request.Uri.Host;
            var externalUrlHost = ExternalUri?.Host;
            // All five conditions must hold. The switch must be enabled, the code must be running
            // in the cloud, the path must be an entry path, and the external URL must parse as
            // absolute. Finally, the request host must differ from the external host.
            var shouldRedirectToPrimaryDomain = redirectToPrimaryDomainEnabled
                                                && isInCloud
                                                && isEntryPath
                                                && externalUrlHost is not null
                                                && requestHost != externalUrlHost;

            _log
                .ForContext("RedirectToPrimaryDomainEnabled", redirectToPrimaryDomainEnabled)
                .ForContext("IsInCloud", isInCloud)
                .ForContext("IsEntryPath", isEntryPath)
                .ForContext("RequestHost", requestHost)
                .ForContext("ExternalUrlHost", externalUrlHost)
                .Verbose(shouldRedirectToPrimaryDomain ? "Redirecting to primary domain" : "Not redirecting to primary domain");

            if (shouldRedirectToPrimaryDomain)
            {
                // The path and query of the original request are kept. Only the host, scheme and
                // port are replaced with those of the external URL.
                var builder = new UriBuilder(context.Request.Uri)
                {
                    Host = externalUrlHost,
                    Scheme = ExternalUri!.Scheme,
                    Port = ExternalUri.Port
                };
                // next is not called on this branch, so later middleware does not run for a
                // redirected request.
                context.Response.Redirect(builder.ToString());
            }
            else
            {
                await next().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Parsed again on every access. An unset or relative external URL yields null, which turns
        /// the redirect off.
        /// </summary>
        private Uri? ExternalUri => Uri.TryCreate(_externalUrl, UriKind.Absolute, out var uri) ? uri : null;
    }
}
