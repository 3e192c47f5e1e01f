using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// The principals the portal knows (stored profiles and the principals its policies map) that the
	/// security service lets open the resource. Groups are expanded through the user directory, and
	/// each of their users is checked again, since a user's own mapping may deny what the group grants.
	/// </summary>
	public class ResourceSecurityPrincipalProvider : IResourceSecurityPrincipalProvider
	{
		private readonly IPersistenceManager _persistence;
		private readonly ISecurityService _securityService;
		private readonly IUserDirectory _userDirectory;

		public ResourceSecurityPrincipalProvider(IPersistenceManager persistence, ISecurityService securityService, IUserDirectory userDirectory)
		{
			_persistence = persistence;
			_securityService = securityService;
			_userDirectory = userDirectory;
		}

		public IEnumerable<SecurityPrincipal> GetDirectPrincipalsWithAccess(ResourceProperties properties) =>
			StoredPrincipals.All(_persistence).Where(principal => _securityService.CanOpen(properties, principal)).ToList();

		public IEnumerable<User> GetAllUsersWithAccess(ResourceProperties resourceProperties) =>
			_userDirectory.GetAllUsers(GetDirectPrincipalsWithAccess(resourceProperties))
				.Where(user => _securityService.CanOpen(resourceProperties, user))
				.ToList();
	}
}
