/*
 * Declares IIS-WebServer, with IIS-WebServerRole as its one prerequisite, built anew on each
 * enumeration.
 */
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public class IisFeature : IFeature
    {
        public string Name => "IIS-WebServer";

        public IEnumerable<IFeature> Dependencies
        {
            get
            {
                yield return new Feature("IIS-WebServerRole");
            }
        }
    }
}
