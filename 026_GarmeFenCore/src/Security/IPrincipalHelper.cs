/*
 * Probes the domain environment, obtains principal contexts, and finds user principals by name
 * within a context.
 */
using System.DirectoryServices.AccountManagement;
using Pelvazo.Attributes;

namespace GarmeFen.Core.Security
{
	public interface IPrincipalHelper
	{
		bool IsOnDomain();
		bool PermissionToADDenied();
		string CurrentDomainName();

		/// <summary>
		/// As the attributes mark, the context name may be null and the result may be null.
		/// </summary>
		[CanBeNull]
		IPrincipalContext GetContext(ContextType contextType, [CanBeNull] string contextName);

		IUserPrincipal FindByIdentity(IPrincipalContext principalContext, string username);
	}
}
