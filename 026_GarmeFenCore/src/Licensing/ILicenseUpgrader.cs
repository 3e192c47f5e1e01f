/*
 * Single parameterless step that upgrades the license.
 */
namespace GarmeFen.Core.Licensing;

public interface ILicenseUpgrader
{
    void Upgrade();
}
