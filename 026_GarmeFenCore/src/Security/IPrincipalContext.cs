/*
 * Wraps a System.DirectoryServices.AccountManagement PrincipalContext, exposing its context type,
 * its name, a credential check and the underlying object.
 */
using System.DirectoryServices.AccountManagement;

namespace GarmeFen.Core.Security
{
	public interface IPrincipalContext
	{
		ContextType ContextType { get; }
		string Name { get; }

		bool ValidateCredentials(string userName, string password);
		PrincipalContext RealContext { get; }
	}
}
