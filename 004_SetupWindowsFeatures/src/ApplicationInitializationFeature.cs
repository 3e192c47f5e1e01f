/*
 * Declares the Windows feature IIS-ApplicationInit, which needs the IIS web server feature, so
 * flattening places it after IIS-WebServerRole and IIS-WebServer.
 */
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public class ApplicationInitializationFeature : IFeature
    {
        private readonly IisFeature _iisFeature;

        public ApplicationInitializationFeature(IisFeature iisFeature)
        {
            _iisFeature = iisFeature;
        }

        public string Name => "IIS-ApplicationInit";

        public IEnumerable<IFeature> Dependencies
        {
            get { yield return _iisFeature; }
        }
    }
}
