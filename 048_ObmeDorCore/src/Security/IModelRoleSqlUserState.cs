/*
 * Stored SQL user settings: the create flag, the name source, a custom name and a password.
 */
namespace ObmeDor.Core.Security
{
	public interface IModelRoleSqlUserState
	{
		bool ShouldCreate { get; set; }
		bool ShouldUseRoleNameForUserName { get; set; }
		string? CustomUserName { get; set; }
		string? Password { get; set; }
	}
}
