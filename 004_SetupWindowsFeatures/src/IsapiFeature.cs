/*
 * Declares IIS-ISAPIFilter, which needs the IIS web server and IIS-ISAPIExtensions. Flattening
 * places IIS-WebServerRole, IIS-WebServer and IIS-ISAPIExtensions before it, in that order.
 */
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public class IsapiFeature : IFeature
    {
        private readonly IisFeature _iisFeature;

        public IsapiFeature(IisFeature iisFeature)
        {
            _iisFeature = iisFeature;
        }

        public string Name => "IIS-ISAPIFilter";

        public IEnumerable<IFeature> Dependencies
        {
            get
            {
                yield return _iisFeature;
                yield return new Feature("IIS-ISAPIExtensions");
            }
        }
    }
}
