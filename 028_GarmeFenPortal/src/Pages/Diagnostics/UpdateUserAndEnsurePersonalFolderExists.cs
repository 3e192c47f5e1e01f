/*
 * Diagnostic that refreshes the signed-in user's profile. It clears the cached current user and,
 * when an organization is known, ensures the profile has a personal folder there. It then stores
 * the current user as the profile's security principal if the two differ. Every failure is turned
 * into a DiagnosticException with the user-error icon. When one escapes, the shared Active
 * Directory cache entry is removed before the exception is rethrown.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using Pelvazo.Caching;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Web.Core.StyleSheets;


namespace GarmeFen.Portal.Pages.Diagnostics
{
    public class UpdateUserAndEnsurePersonalFolderExists : IDiagnostic
    {
        private readonly ICacheProvider _cache;
        private readonly IOrganizationSource _organizationSource;
        private readonly IUserProvider _currentUserProvider;

        public UpdateUserAndEnsurePersonalFolderExists(ICacheProvider cache, IOrganizationSource organizationSource, IUserProvider currentUserProvider)
        {
            _cache = cache;
            _organizationSource = organizationSource;
            _currentUserProvider = currentUserProvider;
        }

        public void Execute()
        {
            // If no user, no diagnostic to do
            if (HttpContext.Current.User == null)
            {
                return;
            }
            try
            {
                UpdateUser();
            }
            catch (DiagnosticException)
            {
                // UpdateUser wraps every exception in a DiagnosticException, so this catch sees
                // every failure. The same exception is rethrown after the cache entry is removed.
                _cache.Shared.Remove(CacheDependencies.ActiveDirectoryKey);
                throw;
            }
        }

        /// <summary>
        /// The SqlException.Number value that is treated as a timeout below.
        /// </summary>
        private const int SqlTimeoutErrorCode = -2;
        private void UpdateUser()
        {
            try
            {
                CacheProvider.CurrentUser.Clear();
                _currentUserProvider.User.Maybe().Do(authenticatingUser => 
                {
                    // A user without a profile is left alone. When no organization is known, the
                    // personal folder step is skipped, but the principal update still runs.
                    Profile? userProfile = authenticatingUser.Profile;
                    if (userProfile is not null)
                    {
                        if (_organizationSource.Organization is not null)
                        {
                            userProfile.EnsurePersonalFolder(_organizationSource.Organization);
                        }
                        UpdateUserInProfile(userProfile, authenticatingUser);
                    }
                }, null);
            }
            catch (DiagnosticException)
            {
                // Diagnostics that are already built pass through without being wrapped again.
                throw;
            }
            catch (SecurityException ex)
            {
                throw CreateDiagnosticsException(ex.Message, ex);
            }
            catch (InvalidOperationException ex)
            {
                // The InvalidOperationException is first wrapped in a SecurityException carrying
                // the advanced error text, then turned into the diagnostic.
                SecurityException? cEx = new(ex.Message, ExceptionText.AdvancedErrorMessage, ex);
                throw CreateDiagnosticsException(ex.Message, cEx);
            }
            catch (SqlException ex)
            {
                // A timeout gets its own message. Every other SQL error, like any unexpected
                // exception, is reported with the unknown-user text.
                if (ex.Number == SqlTimeoutErrorCode)
                {
                    throw CreateDiagnosticsException(DiagnosticText.DatabaseQueryTimedOut, ex);
                }
                throw CreateDiagnosticsException(DiagnosticText.UserInvalidUnknown, ex);
            }
            catch (Exception ex)
            {
                throw CreateDiagnosticsException(DiagnosticText.UserInvalidUnknown, ex);
            }
        }

        private void UpdateUserInProfile(Profile userProfile, User authenticatingUser)
        {
            // Saves only when the principal differs by !=, so an unchanged user causes no write.
            if (userProfile.SecurityPrincipal != authenticatingUser)
            {
                userProfile.SecurityPrincipal = authenticatingUser;
                userProfile.Save();
            }
        }

        /// <summary>
        /// Unlike the database builder, this sets no resolution steps.
        /// </summary>
        private static DiagnosticException CreateDiagnosticsException(string message, Exception ex)
        {
            return new DiagnosticException(message, ex)
            {
                Icon = new EmbeddedImage(typeof(ResourceNames).Assembly, "GarmeFen.Portal.Pages.Diagnostics.UserInvalidError.png"),
                Heading = DiagnosticText.UserValidHeading
            };
        }
    }
}
