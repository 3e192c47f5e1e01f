/*
 * A role's SQL user name and password; the name is either set explicitly or taken from the role
 * name.
 */
namespace ObmeDor.Core.Security
{
	public interface IModelRoleSqlUser
	{
		string? UserName { get; }
		string? Password { get; set; }
		bool IsUserNameFromRoleName { get; }

		void UseRoleNameForUserName();
		void SetUserName(string userName);
	}
}
