/*
 * Reports the installed IIS version by reading MajorVersion and MinorVersion from
 * HKLM\Software\Microsoft\InetStp, opening the key read-only on every access.
 */
using System;
using Microsoft.Win32;

namespace Pelvazo.IisManager
{
    public class RegistryIisVersion : IIisVersion
    {
        public Version InstalledVersion
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\InetStp", false))
                {
                    if (key != null)
                    {
                        int majorVersion = (int) key.GetValue("MajorVersion", -1);
                        int minorVersion = (int)key.GetValue("MinorVersion", -1);

                        // A missing value defaults to -1. If either value is missing, or the key
                        // itself is absent, the result is 0.0; values of 10 and 0 give 10.0.
                        if (majorVersion != -1 && minorVersion != -1)
                        {
                            return new Version(majorVersion, minorVersion);
                        }
                    }

                    return new Version(0, 0);
                }
            }
        }
    }
}
