/*
 * Transfers ownership of a profile to the given user.
 */
namespace GarmeFen.Core.Security
{
	public interface IProfileOwnershipHelper
	{
		void TakeOwnership(Profile profile, User newOwnerUser);
	}
}
