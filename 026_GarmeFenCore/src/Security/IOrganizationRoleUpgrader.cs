/*
 * Declares a single call that upgrades organization roles, taking the database version as an
 * integer.
 */
namespace GarmeFen.Core.Security
{
	public interface IOrganizationRoleUpgrader
	{
		void Upgrade(int databaseVersion);
	}
}
