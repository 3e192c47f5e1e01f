/*
 * Runs an external resources upgrade and exposes a description of it.
 */
namespace GarmeFen.Core.Initialization;

public interface IExternalResourcesUpgrader
{
    void Upgrade();
    string Description { get; }
}
