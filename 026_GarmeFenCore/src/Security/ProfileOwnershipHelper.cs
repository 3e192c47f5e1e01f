using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Hands a profile (its settings, folders and favourites) to another user: the profile's principal becomes the
	/// new owner and the profile is saved under the organization it had.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IProfileOwnershipHelper) })]
	public class ProfileOwnershipHelper : IProfileOwnershipHelper
	{
		private readonly IPersistenceManager _persistence;

		public ProfileOwnershipHelper(IPersistenceManager persistence)
		{
			_persistence = persistence;
		}

		public void TakeOwnership(Profile profile, User newOwnerUser)
		{
			profile.SecurityPrincipal = newOwnerUser;
			_persistence.SaveProfile(profile);
		}
	}
}
