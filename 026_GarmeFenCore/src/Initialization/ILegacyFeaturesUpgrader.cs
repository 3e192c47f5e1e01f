/*
 * Single parameterless step that turns on legacy features.
 */
namespace GarmeFen.Core.Initialization;

public interface ILegacyFeaturesUpgrader
{
    void EnableLegacyFeatures();
}
