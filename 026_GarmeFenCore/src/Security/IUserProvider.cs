/*
 * Exposes a User, plus a flag telling whether a user is available.
 */
namespace GarmeFen.Core.Security
{
	public interface IUserProvider
	{
		bool UserAvailable { get; }
		User User { get; }
	}
}
