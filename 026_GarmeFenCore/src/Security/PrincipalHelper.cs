using System;
using System.DirectoryServices.AccountManagement;
using System.Net.NetworkInformation;
using System.Security.Principal;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Windows directory helpers (only what the built code calls).
    /// </summary>
    public static class PrincipalHelper
    {
        /// <summary>
        /// The directory context of the given type and name; throws when the directory can't be reached.
        /// </summary>
        public static PrincipalContext GetContext(ContextType contextType, string name)
        {
            return new PrincipalContext(contextType, name);
        }

        /// <summary>
        /// The DNS domain this machine belongs to (empty when it belongs to none).
        /// </summary>
        public static string CurrentDomainName => IPGlobalProperties.GetIPGlobalProperties().DomainName;

        /// <summary>
        /// The NetBIOS name of the domain the process's account belongs to (028's ComputerAccountNameProvider
        /// builds the machine account "DOMAIN\\MACHINE$" from it).
        /// </summary>
        public static string CurrentNetBiosDomainName => Environment.UserDomainName;

        /// <summary>
        /// Whether the domain of this machine can be reached as the process's account.
        /// </summary>
        public static bool IsOnDomain()
        {
            try
            {
                using (new PrincipalContext(ContextType.Domain)) return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the domain refuses the process's account (as opposed to not being reachable).
        /// </summary>
        public static bool PermissionToADDenied()
        {
            try
            {
                using (new PrincipalContext(ContextType.Domain)) return false;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The directory principal the id names, wrapped; null when the id names no context or the
        /// directory has no such principal.
        /// </summary>
        public static IPrincipal FindPrincipal(PrincipalId principalId)
        {
            if (principalId.ContextType == null) return null;
            var context = GetContext(principalId.ContextType.Value, principalId.ContextName);
            var principal = principalId.IdentityType == null
                ? Principal.FindByIdentity(context, principalId.Identity)
                : Principal.FindByIdentity(context, principalId.IdentityType.Value, principalId.Identity);
            return principal == null ? null : ToSyncedPrincipal(principal);
        }

        /// <summary>
        /// The principal behind a wrapper that serializes its reads: users and groups get their own
        /// wrappers, any other principal (e.g. a computer) the plain one.
        /// </summary>
        public static IPrincipal ToSyncedPrincipal(Principal principal)
        {
            return principal switch
            {
                UserPrincipal user => new SyncedUserPrincipal(user),
                GroupPrincipal group => new SyncedGroupPrincipal(group),
                _ => new SyncedOtherPrincipal(principal)
            };
        }

        /// <summary>
        /// Whether the name and password are valid credentials where the name belongs (DOMAIN\account:
        /// that domain; a bare name: this machine). The portal's SOAP services check their header with it.
        /// </summary>
        public static bool ValidateUser(string userName, string password)
        {
            var id = PrincipalId.FromUserName(userName);
            var account = id.IdentityType == IdentityType.SamAccountName ? userName.Split('\\')[1] : id.Identity;
            using (var context = GetContext(id.ContextType ?? ContextType.Machine, id.ContextType == null ? null : id.ContextName))
                return context.ValidateCredentials(account, password);
        }

        /// <summary>
        /// This machine's built-in group for the role (BUILTIN\Administrators for Administrator, its SID
        /// S-1-5-32-544; the role's value is the SID's last part), as a group that roles can be mapped to.
        /// </summary>
        public static Group FromBuiltInGroup(WindowsBuiltInRole role)
        {
            var sid = new SecurityIdentifier("S-1-5-32-" + (int)role);
            string name;
            try { name = sid.Translate(typeof(NTAccount)).Value; }
            catch (SystemException) { name = sid.Value; }
            var id = new PrincipalId { ContextType = ContextType.Machine, ContextName = Environment.MachineName, IdentityType = IdentityType.Sid, Identity = sid.Value };
            return new Group(name, name, name, id);
        }

        private sealed class SyncedOtherPrincipal : SyncedPrincipal
        {
            public SyncedOtherPrincipal(Principal principal) : base(principal) { }
        }
    }
}
