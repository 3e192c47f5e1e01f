/*
 * Single parameterless step that upgrades settings.
 */
namespace GarmeFen.Core.Initialization;

public interface ISettingsUpgrader
{
    void Upgrade();
}
