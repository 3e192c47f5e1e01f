/*
 * A user resolved from a role member, exposed only through a friendly name.
 */
namespace ObmeDor.Core.Security
{
	public interface IMemberUserResolutionResult
	{
		string FriendlyName { get; }
	}
}
