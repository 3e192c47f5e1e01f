/*
 * While no authentication protocol is configured, sends requests on non-anonymous paths to the
 * authentication setup page, with the current request as the return URL. Anonymous-allowed paths,
 * and all requests once a protocol is set, continue down the pipeline.
 */
using System.Threading.Tasks;
using Microsoft.Owin;
using GarmeFen.Core.Security;

namespace GarmeFen.Portal.Owin.Authentication
{
    public class RedirectToAuthenticationSetupMiddleware : IPelvazoOwinMiddleware
    {
        private readonly ISecurityConfiguration _securityConfiguration;
        private readonly IOwinPaths _paths;
	
        public RedirectToAuthenticationSetupMiddleware(ISecurityConfiguration securityConfiguration, IOwinPaths paths)
        {
            _securityConfiguration = securityConfiguration;
            _paths = paths;
        }

        public async Task Invoke(IOwinContext context, System.Func<Task> next)
        {
            if (!_paths.IsAnonymousAllowed(context) && _securityConfiguration.AuthenticationProtocol == AuthenticationProtocol.NotConfigured)
            {
                context.RedirectToAppPath("/Admin/Authentication", context.Request.CreateReturnUrlQueryString());
            }
            else
            {
                await next();
            }
        }
    }
}
