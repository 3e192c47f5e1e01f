using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    /// <summary>
    /// Declares IIS-WindowsAuthentication, which needs the IIS web server feature and so follows
    /// IIS-WebServerRole and IIS-WebServer in the flattened list.
    /// </summary>
    public class WindowsAuthenticationFeature : IFeature
    {
        private readonly IisFeature _iisFeature;

        public WindowsAuthenticationFeature(IisFeature iisFeature)
        {
            _iisFeature = iisFeature;
        }

        public string Name => "IIS-WindowsAuthentication";

        public IEnumerable<IFeature> Dependencies
        {
            get { yield return _iisFeature; }
        }
    }
}
