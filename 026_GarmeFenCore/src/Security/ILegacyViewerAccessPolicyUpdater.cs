/*
 * Declares one parameterless step that upgrades legacy viewer access policies.
 */
namespace GarmeFen.Core.Security
{
    public interface ILegacyViewerAccessPolicyUpdater
    {
        void Update();
    }
}
