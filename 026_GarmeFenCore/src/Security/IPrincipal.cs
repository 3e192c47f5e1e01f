/*
 * Wraps a directory principal: its SID, its account, display and principal names, the context it
 * came from, and raw access to its directory properties by name.
 */
using System.DirectoryServices;
using System.Security.Principal;

namespace GarmeFen.Core.Security
{
	public interface IPrincipal
	{
		SecurityIdentifier Sid { get; }

		string Name { get; }

		string DisplayName { get; }
		string SamAccountName { get; }

		string DistinguishedName { get; }
		string UserPrincipalName { get; }

		IPrincipalContext Context { get; }

		void RefreshCache(string[] propertyNames);

		PropertyValueCollection Properties(string propertyName);
	}
}
