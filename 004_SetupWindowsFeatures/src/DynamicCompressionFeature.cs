/*
 * Declares IIS-HttpCompressionDynamic, which needs the IIS web server feature and so follows it in
 * the flattened required list.
 */
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public class DynamicCompressionFeature : IFeature
    {
        private readonly IisFeature _iisFeature;

        public DynamicCompressionFeature(IisFeature iisFeature)
        {
            _iisFeature = iisFeature;
        }

        public string Name => "IIS-HttpCompressionDynamic";

        public IEnumerable<IFeature> Dependencies
        {
            get { yield return _iisFeature; }
        }
    }
}
