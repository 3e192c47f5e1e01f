/*
 * Detects a server edition of Windows by calling the IsOS function in shlwapi.dll with the
 * OS_ANYSERVER value; the function is imported by ordinal rather than by name.
 */
using System.Runtime.InteropServices;

namespace Setup.WindowsFeatures
{
    public static class NativeMethods
    {
        public const int OS_ANYSERVER = 29;
        [DllImport("shlwapi.dll", SetLastError = true, EntryPoint = "#437")]
        // ReSharper disable once InconsistentNaming
        // ReSharper disable once IdentifierTypo
        private static extern bool IsOS(int os);

        public static bool IsWindowsServer()
        {
            return IsOS(OS_ANYSERVER);
        }
    }
}
