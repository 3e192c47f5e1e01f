/*
 * Tells whether the running Windows is a server edition.
 */
namespace Setup.WindowsFeatures
{
    public interface IWindowsVersion
    {
        bool IsWindowsServer();
    }
}
