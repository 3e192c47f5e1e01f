/*
 * Runs a web service operation under an identity chosen from the request. An already authenticated
 * ambient identity runs it directly. Otherwise the SOAP header's credentials are required, and the
 * path depends on the configured authentication protocol. Without Windows authentication, only a
 * validated local administrator may call, and the call runs in a system user context. With Windows
 * authentication, a validated user runs under a principal built from the header's user name. Any
 * exception, including the credential failures, becomes an error result instead of propagating.
 */
using System;
using System.Security.Principal;
using System.Web;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Security;
using GarmeFen.Portal.WebServices.v60;
using Pelvazo.Caching;
using Pelvazo.Text;

namespace GarmeFen.Portal.WebServices.v60
{
    /// <summary>
    /// One instance serves every request, so per-request data goes through HttpContext and the
    /// cache, not through fields.
    /// </summary>
    [SingleInstance]
    internal class WebServiceSecurityContextHelper
    {
        private readonly ISecurityConfiguration securityConfiguration;
        private readonly ActiveDirectoryServiceOptions activeDirectoryServiceOptions;
        private readonly IUncachedGroupPrincipalService groupPrincipalService;

        public WebServiceSecurityContextHelper(ISecurityConfiguration securityConfiguration,
            ActiveDirectoryServiceOptions activeDirectoryServiceOptions, IUncachedGroupPrincipalService groupPrincipalService)
        {
            this.securityConfiguration = securityConfiguration;
            this.activeDirectoryServiceOptions = activeDirectoryServiceOptions;
            this.groupPrincipalService = groupPrincipalService;
        }

        internal T RunAsSoapUser<T>(WebServiceSecurityHeader soapHeader, Func<T> serviceFunction,
            Func<string, T> createError = null) where T : WebServiceResult
        {
            try
            {
                // When the current identity is already authenticated, the SOAP header is ignored,
                // even if it is null.
                if (Pelvazo.Security.IdentityProvider.Current.HasIdentity
                    && Pelvazo.Security.IdentityProvider.Current.CurrentIdentity.IsAuthenticated)
                {
                    return serviceFunction();
                }

                if (MissingRequiredLoginParameters(soapHeader))
                {
                    throw new SecurityException("Missing login credentials", WebServiceText.PleaseProvideAUserNameAndPassword);
                }

                // This check comes before UserIsValid, so on non-Windows protocols the credentials
                // are validated only inside the local administrator path.
                if (IsNotUsingWindowsAuth())
                {
                    return ExecuteAsSystemIfLocalAdministrator(soapHeader, serviceFunction);
                }

                if (!UserIsValid(soapHeader))
                {
                    throw new SecurityException("Invalid user name or password", WebServiceText.InvalidUserNameOrPassword);
                }

                return ExecuteAsUser(soapHeader, serviceFunction);
            }
            catch (Exception e)
            {
                // createError lets the caller build a failure result of its own type from the
                // exception message. Without it, a plain failed WebServiceResult is used.
                return createError != null ? createError(e.Message) : new WebServiceResult(false, e.Message) as T;
            }
        }
        
        private static T ExecuteAsUser<T>(WebServiceSecurityHeader soapHeader, Func<T> serviceFunction) where T : WebServiceResult
        {
            // Unlike the administrator path, this sets only HttpContext.Current.User, with no
            // cache entry and no system user scope.
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(soapHeader.UserName), new string[] { "" });
            return serviceFunction();
        }

        private static bool UserIsValid(WebServiceSecurityHeader soapHeader)
        {
            return PrincipalHelper.ValidateUser(soapHeader.UserName, soapHeader.Password);
        }

        private bool IsNotUsingWindowsAuth()
        {
            return securityConfiguration.AuthenticationProtocol != AuthenticationProtocol.Windows;
        }

        private T ExecuteAsSystemIfLocalAdministrator<T>(WebServiceSecurityHeader soapHeader, Func<T> serviceFunction) where T : WebServiceResult
        {
            // Order matters. Credentials and local administrator membership are checked first,
            // then the current user is set up. Only then does serviceFunction run inside the
            // SystemUserContext, which is disposed even if it throws.
            ValidateUserAsLocalAdministrator(soapHeader);
            
            SetupCurrentUserForClaimsProvider(soapHeader);
            
            using (new SystemUserContext())
            {
                return serviceFunction();
            }
        }

        /// <summary>
        /// This is used to setup the current user in both HTTPContext and CacheProvider. This mimics
        /// what claims providers do when the user signs in as the current user for the global context
        /// is not available in a claims provider context.
        /// </summary>
        private static void SetupCurrentUserForClaimsProvider(WebServiceSecurityHeader soapHeader)
        {
            HttpContext.Current.User = new GenericPrincipal(new GenericIdentity(soapHeader.UserName), new string[] { "" });
            CacheProvider.CurrentUser.Insert(User.UserCacheKey, User.UserFromStore(soapHeader.UserName), CacheDependencies.Security.Or(CacheDependencies.DirectoryAccess));
        }

        private void ValidateUserAsLocalAdministrator(WebServiceSecurityHeader soapHeader)
        {
            if (!PrincipalHelper.ValidateUser(soapHeader.UserName, soapHeader.Password))
            {
                throw new SecurityException("Invalid user name or password", WebServiceText.InvalidUserNameOrPassword);
            }

            // A new ActiveDirectoryAccess is built on each call from the injected options and
            // group principal service.
            var adDirectoryAccess = new ActiveDirectoryAccess(
                new ActiveDirectoryService(activeDirectoryServiceOptions, groupPrincipalService));
            
            if (!adDirectoryAccess.IsUserLocalAdmin(soapHeader.UserName))
            {
                throw new SecurityException("User is not a local administrator", WebServiceText.UserRequiredToBeAMemberOfTheLocalAdministratorsGroup);
            }
        }

        private static bool MissingRequiredLoginParameters(WebServiceSecurityHeader soapHeader)
        {
            // For example, a header with a user name but an empty password counts as missing, as
            // does a null header, so the first SecurityException is thrown.
            return soapHeader == null || soapHeader.UserName.IsNullOrEmpty() || soapHeader.Password.IsNullOrEmpty();
        }
    }
}
