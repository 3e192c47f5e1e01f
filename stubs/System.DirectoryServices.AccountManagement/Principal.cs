// Stand-in for System.DirectoryServices.AccountManagement (Mono has none): a directory principal. The machine's
// context holds none, so the finds return null and no instance is ever made here.
using System.Security.Principal;

namespace System.DirectoryServices.AccountManagement
{
    public abstract class Principal : IDisposable
    {
        public SecurityIdentifier Sid { get; protected set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string SamAccountName { get; set; }
        public string DistinguishedName { get; protected set; }
        public string UserPrincipalName { get; set; }
        public PrincipalContext Context { get; protected set; }

        // No directory entry backs a principal here.
        public object GetUnderlyingObject() => null;

        public static Principal FindByIdentity(PrincipalContext context, string identityValue) => null;

        public static Principal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue) => null;

        public void Dispose()
        {
        }
    }

    public abstract class AuthenticablePrincipal : Principal
    {
        public bool? Enabled { get; set; }

        /// <summary>
        /// Always false here, whereas the real class reads the account's lockout state from the
        /// store.
        /// </summary>
        public bool IsAccountLockedOut() => false;
    }

    public class UserPrincipal : AuthenticablePrincipal
    {
        public UserPrincipal(PrincipalContext context)
        {
            Context = context;
        }

        public string EmailAddress { get; set; }

        /// <summary>
        /// Always an empty result here, whereas the real method asks the store for the user's
        /// groups, nested ones included.
        /// </summary>
        public PrincipalSearchResult<Principal> GetAuthorizationGroups() =>
            new PrincipalSearchResult<Principal>(new Principal[0]);

        public static new UserPrincipal FindByIdentity(PrincipalContext context, string identityValue) => null;
    }

    public class GroupPrincipal : Principal
    {
        public GroupPrincipal(PrincipalContext context)
        {
            Context = context;
        }

        public PrincipalCollection Members { get; } = new PrincipalCollection();

        public static new GroupPrincipal FindByIdentity(PrincipalContext context, string identityValue) => null;
    }
}
