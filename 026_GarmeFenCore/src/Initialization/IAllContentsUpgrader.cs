/*
 * Upgrades all installed contents, given the database version number.
 */
namespace GarmeFen.Core.Initialization;

public interface IAllContentsUpgrader
{
    void Upgrade(int databaseVersion);
}
