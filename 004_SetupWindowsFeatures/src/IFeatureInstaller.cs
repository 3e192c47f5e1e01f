/*
 * Single entry point that enables the required Windows features.
 */
namespace Setup.WindowsFeatures
{
    public interface IFeatureInstaller
    {
        void Install();
    }
}
