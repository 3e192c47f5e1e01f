/*
 * Declares a single call that upgrades profiles, taking the database version as an integer.
 */
namespace GarmeFen.Core.Security
{
	public interface IProfileUpgrader
	{
		void Upgrade(int databaseVersion);
	}
}
