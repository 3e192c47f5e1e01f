/*
 * Declares a single call that upgrades policies, taking the database version as an integer.
 */
namespace GarmeFen.Core.Security
{
	public interface IPolicyUpgrader
	{
		void UpgradeAllPolicies(int databaseVersion);
	}
}
