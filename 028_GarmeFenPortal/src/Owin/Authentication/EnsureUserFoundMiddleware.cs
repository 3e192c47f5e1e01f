/*
 * Runs for every request and, when an identity is present, requires that the portal can resolve a
 * user for it before calling the next middleware. A missing user becomes a diagnostic exception;
 * outside the cloud, a domain check runs first so the message can name an unreachable domain or
 * denied access. Every other failure during the lookup is converted to
 * UserAuthorizationFailureDiagnosticException, with the message chosen by exception type. Any
 * diagnostic exception also removes the shared Active Directory cache entry before it propagates.
 * The next middleware runs only when no exception is thrown.
 */
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Microsoft.Owin;
using Serilog;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Pages.Diagnostics;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Security;
using Pelvazo.Threading;

namespace GarmeFen.Portal.Owin.Authentication
{
    public class EnsureUserFoundMiddleware : IPelvazoOwinMiddleware
    {
        private readonly ICacheProvider _cache;
        private readonly IIsInCloudSetting _isInCloud;
        private readonly IUserProvider _currentUserProvider;
        private readonly ICurrentIdentityProvider _currentIdentityProvider;
        private readonly IPrincipalHelper _principalHelper;
        private readonly ILogger _logger;

        // System.Data.SqlClient.SqlException: Execution Timeout Expired. The timeout period elapsed prior to completion of the operation or the server is not responding.
        private const int SqlTimeoutErrorCode = -2;

        public EnsureUserFoundMiddleware(
            ICacheProvider cache,
            IIsInCloudSetting isInCloud,
            IUserProvider currentUserProvider,
            ICurrentIdentityProvider currentIdentityProvider,
            IPrincipalHelper principalHelper,
            ILogger logger)
        {
            _cache = cache;
            _isInCloud = isInCloud;
            _currentUserProvider = currentUserProvider;
            _currentIdentityProvider = currentIdentityProvider;
            _principalHelper = principalHelper;
            _logger = logger;
        }

        public async Task Invoke(IOwinContext context, Func<Task> next)
        {
            // Requests without an identity skip the user lookup entirely.
            if (_currentIdentityProvider.HasIdentity)
            {
                EnsureUserFound();
            }

            await next();
        }

        private void EnsureUserFound()
        {
            try
            {
                _currentUserProvider.User.Maybe().Do(u =>
                    {
                        _logger.Verbose("User {User} is authenticated correctly", u.DisplayId);
                    },
                    () =>
                    {
                        // The domain check can throw its own, more specific diagnostic before the
                        // generic user-not-found errors below.
                        if (!_isInCloud.Value)
                        {
                            AssertIsOnDomain();
                        }

                        // With an identity, the error names that identity; without one, it uses
                        // the generic no-identity text.
                        if (_currentIdentityProvider.HasIdentity)
                        {
                            throw new UnableToAuthenticateUserDiagnosticException(_currentIdentityProvider.CurrentIdentity);
                        }
                        else
                            throw CreateGeneralDiagnosticsException(Pages.Diagnostics.DiagnosticText.UserValidNoIdentity,
                                new SecurityException());
                    });

            }
            catch (DiagnosticException)
            {
                // This catch must stay first, because UserAuthorizationFailureDiagnosticException
                // derives from DiagnosticException. Without it, the diagnostics thrown above would
                // be re-wrapped by the catch-all below.
                _cache.Shared.Remove(CacheDependencies.ActiveDirectoryKey);
                throw;
            }
            catch (SecurityException e)
            {
                throw CreateGeneralDiagnosticsException(e.Message, e);
            }
            catch (InvalidOperationException e)
            {
                // The original exception is kept as the inner exception of a new SecurityException
                // that carries the advanced error text.
                throw CreateGeneralDiagnosticsException(e.Message,
                    new SecurityException(e.Message, ExceptionText.AdvancedErrorMessage, e));
            }
            catch (SqlException e) when (e.Number == SqlTimeoutErrorCode)
            {
                throw CreateGeneralDiagnosticsException(DiagnosticText.DatabaseQueryTimedOut, e);
            }
            catch (Exception e)
            {
                throw CreateGeneralDiagnosticsException(DiagnosticText.UserInvalidUnknown, e);
            }
        }

        /// <summary>
        /// Throws only when the machine is not on the domain. Denied AD permission and an
        /// unreachable domain produce different messages.
        /// </summary>
        private void AssertIsOnDomain()
        {
            if (!_principalHelper.IsOnDomain())
            {
                if (_principalHelper.PermissionToADDenied())
                    throw CreateGeneralDiagnosticsException(DiagnosticText.CannotQueryDomain, new SecurityException());
                else
                    throw CreateGeneralDiagnosticsException(DiagnosticText.UserValidDomainCannotBeContacted,
                        new SecurityException());
            }
        }

        private static UserAuthorizationFailureDiagnosticException CreateGeneralDiagnosticsException(string message, Exception ex)
        {
            return new UserAuthorizationFailureDiagnosticException(message, ex);
        }
    }
}
