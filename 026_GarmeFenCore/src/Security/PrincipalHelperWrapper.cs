/*
 * Exposes the static PrincipalHelper and UserPrincipal lookups through the injectable
 * IPrincipalHelper interface, registered as a single shared instance. Returned contexts and users
 * are wrapped in interface types, and callers receive null when a context name is empty or nothing
 * is found.
 */
using System.DirectoryServices.AccountManagement;
using Autofac.AttributeExtensions;
using Pelvazo.Security;
using Pelvazo.Text;


namespace GarmeFen.Core.Security
{
    [SingleInstance(As = new[] { typeof(IPrincipalHelper) })]
    public class PrincipalHelperWrapper : IPrincipalHelper
    {
        public bool IsOnDomain()
        {
            return PrincipalHelper.IsOnDomain();
        }

        public bool PermissionToADDenied()
        {
            return PrincipalHelper.PermissionToADDenied();
        }

        // Virtual so a subclass can supply a different domain name.
        public virtual string CurrentDomainName()
        {
            return PrincipalHelper.CurrentDomainName;
        }

        public IPrincipalContext GetContext(ContextType contextType, string contextName)
        {
            // Empty or null names return null before any directory lookup.
            if (contextName.IsNullOrEmpty())
            {
                return null;
            }

            var context = PrincipalHelper.GetContext(contextType, contextName);
            if (context != null)
            {
                return new PrincipalContextWrapper(context);
            }
            return null;
        }

        public IUserPrincipal FindByIdentity(IPrincipalContext principalContext, string username)
        {
            // The caller must pass a non-null context, since its underlying context is read
            // directly; a missing user gives null.
            var principal = UserPrincipal.FindByIdentity(principalContext.RealContext, username);
            if (principal != null)
            {
                return new SyncedUserPrincipal(principal);
            }
            return null;
        }
    }
}
