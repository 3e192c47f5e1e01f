/*
 * Abstraction over the aspnet_regiis step that runs after features are enabled.
 */
namespace Setup.WindowsFeatures
{
    public interface IAspNetRegiis
    {
        void Run();
    }
}
