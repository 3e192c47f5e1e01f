/*
 * Declares NetFx4Extended-ASPNET45. On non-server Windows it also needs NetFx4-AdvSrvs, and on
 * server editions it has no prerequisites.
 */
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public class NetFx4Feature : IFeature
    {
        private readonly IWindowsVersion _windowsVersion;

        public NetFx4Feature(IWindowsVersion windowsVersion)
        {
            _windowsVersion = windowsVersion;
        }

        public string Name => "NetFx4Extended-ASPNET45";

        public IEnumerable<IFeature> Dependencies
        {
            get
            {
                // The edition is checked on every enumeration and the answer is not cached.
                if (!_windowsVersion.IsWindowsServer())
                {
                    yield return new Feature("NetFx4-AdvSrvs");
                }
            }
        }
    }
}
