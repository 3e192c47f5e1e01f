/*
 * Answers the server-edition check through the native IsOS call in NativeMethods.
 */
namespace Setup.WindowsFeatures
{
    public class WindowsVersion : IWindowsVersion
    {
        public bool IsWindowsServer()
        {
            return NativeMethods.IsWindowsServer();
        }
    }
}
