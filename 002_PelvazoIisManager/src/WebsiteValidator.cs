/*
 * Checks site names, pool names, ports, physical paths and pool identities against the live IIS
 * configuration, the file system and Windows account stores. Each failed check throws its own
 * exception, and each check that passes returns nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Web.Administration;
using Pelvazo.Collections;
using Pelvazo.IisManager.Models;
using Pelvazo.Security;
using Pelvazo.Text;
using ApplicationPool = Microsoft.Web.Administration.ApplicationPool;

namespace Pelvazo.IisManager
{
    public class WebsiteValidator : IWebsiteValidator
    {
        /// <summary>
        /// The same set is used for both site names and pool names.
        /// </summary>
        private readonly char[] _invalidNameCharacters = {'\\', '/', '?', ';', ':', '@', '&', '=', '+', '$', ',', '|', '"', '<', '>'};
        private readonly ServerManager _serverManager;
        private readonly SiteModelFactory _siteModelFactory;

        public WebsiteValidator(ServerManager serverManager, SiteModelFactory siteModelFactory)
        {
            _serverManager = serverManager;
            _siteModelFactory = siteModelFactory;
        }

        public void ValidateSiteName(string websiteName)
        {
            if (websiteName.IsNullOrEmpty()) throw new WebsiteNameCannotBeEmptyException();
            if (websiteName.IndexOfAny(_invalidNameCharacters) != -1) throw new WebsiteNameContainsInvalidCharactersException(_invalidNameCharacters);
            // An existing site with the same name fails validation, so this check fits new or
            // changed names only.
            if (_serverManager.Site(websiteName) != null) throw new WebsiteAlreadyExistsException(websiteName);
        }

        public void ValidateApplicationPoolName(string applicationPoolName)
        {
            if (applicationPoolName.IsNullOrEmpty()) throw new ApplicationPoolNameCannotBeEmptyException();
            if (applicationPoolName.IndexOfAny(_invalidNameCharacters) != -1) throw new ApplicationPoolNameContainsInvalidCharactersException(_invalidNameCharacters);
            if (_serverManager.ApplicationPool(applicationPoolName) != null) throw new ApplicationPoolAlreadyExistsException(applicationPoolName);
        }

        /// <summary>
        /// Availability is checked before range. A port of 70000, for example, passes the
        /// availability check because no site uses it, then fails with PortOutOfRangeException.
        /// </summary>
        public void ValidatePort(int port)
        {
            if (!IsPortAvailable(port)) throw new PortAlreadyInUseException(port);
            ValidatePortRange(port);
        }

        private static void ValidatePortRange(int port)
        {
            if (port < 1 || port > 65535) throw new PortOutOfRangeException();
        }

        public void ValidatePhysicalPath(string physicalPath)
        {
            // Throws when the directory does not exist, because the helper returns
            // Directory.Exists.
            if (!PhysicalPathDoesNotExist(physicalPath)) throw new PhysicalPathDoesNotExistException(physicalPath);
        }

        public void ValidateApplicationPoolIdentity(ProcessModelIdentityType identityType, string username, string password)
        {
            // Other identity types need no account, so only SpecificUser is checked, first for
            // format and then against the account store.
            if (identityType == ProcessModelIdentityType.SpecificUser)
            {
                if (!IsUserNameValid(username)) throw new InvalidUserNameFormatException();
                if (!IsCredentialValid(username, password)) throw new InvalidCredentialsException();
            }
        }

        private static bool PhysicalPathDoesNotExist(string physicalPath)
        {
            return Directory.Exists(physicalPath);
        }

        /// <summary>
        /// A port counts as taken only if a running site lists it. A stopped site on the same port
        /// does not block it.
        /// </summary>
        private bool IsPortAvailable(int port)
        {
            return GetWebsites()
                .None(s => s.Ports.Any(p => p == port) && s.State.IsRunning());
        }

        private IEnumerable<SiteModel> GetWebsites()
        {
            return _serverManager.Sites
                .Select(s => _siteModelFactory.Create(s, _serverManager))
                .NotDefaultOrEmpty();
        }

        private static bool IsUserNameValid(string userName)
        {
            return userName != null && userName.Contains(@"\");
        }

        private static bool IsCredentialValid(string username, string password)
        {
            var logonInfo = new LogonInfo(username);

            // A domain matching the machine name, ignoring case, selects the local machine store.
            // Any other domain selects a domain context of that name. The using block disposes the
            // context after validation.
            using (var principalContext = new System.DirectoryServices.AccountManagement.PrincipalContext(
                contextType:
                    logonInfo.Domain.ToLowerInvariant() == Environment.MachineName.ToLowerInvariant()
                        ? System.DirectoryServices.AccountManagement.ContextType.Machine
                        : System.DirectoryServices.AccountManagement.ContextType.Domain, name: logonInfo.Domain))
            {
                return ValidateCredentials(password, principalContext, logonInfo);
            }
        }

        private static bool ValidateCredentials(string password,
            System.DirectoryServices.AccountManagement.PrincipalContext principalContext, LogonInfo logonInfo)
        {
            try
            {
                // Exceptions other than DirectoryOperationException propagate to the caller.
                return principalContext.ValidateCredentials(logonInfo.User, password);
            }
            catch (System.DirectoryServices.Protocols.DirectoryOperationException)
            {
                // re-attempt authentication using ADLDS-compatible options (LDAP) in case auth 
                // fails because the context is pointing to a non-domain service
                return principalContext.ValidateCredentials(logonInfo.User, password,
                    System.DirectoryServices.AccountManagement.ContextOptions.Negotiate
                    | System.DirectoryServices.AccountManagement.ContextOptions.Signing
                    | System.DirectoryServices.AccountManagement.ContextOptions.Sealing);
            }
        }
    }
}
