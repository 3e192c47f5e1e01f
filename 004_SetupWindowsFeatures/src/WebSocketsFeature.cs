/*
 * Declares IIS-WebSockets, which needs the IIS web server feature and so follows IIS-WebServerRole
 * and IIS-WebServer when flattened.
 */
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public class WebSocketsFeature : IFeature
    {
        private readonly IisFeature _iisFeature;

        public WebSocketsFeature(IisFeature iisFeature)
        {
            _iisFeature = iisFeature;
        }

        public string Name => "IIS-WebSockets";

        public IEnumerable<IFeature> Dependencies
        {
            get { yield return _iisFeature; }
        }
    }
}
