/*
 * Declares IIS-ASPNET45 with four prerequisites: the .NET 4 ASP.NET feature, the IIS web server,
 * ISAPI filters and IIS-NetFxExtensibility45. Flattening yields all of these, with their own
 * prerequisites, before IIS-ASPNET45.
 */
using System.Collections.Generic;

namespace Setup.WindowsFeatures
{
    public class AspNetFeature : IFeature
    {
        private readonly NetFx4Feature _netFx4Feature;
        private readonly IisFeature _iisFeature;
        private readonly IsapiFeature _isapiFeature;

        public AspNetFeature(NetFx4Feature netFx4Feature, IisFeature iisFeature, IsapiFeature isapiFeature)
        {
            _netFx4Feature = netFx4Feature;
            _iisFeature = iisFeature;
            _isapiFeature = isapiFeature;
        }

        public string Name => "IIS-ASPNET45";

        public IEnumerable<IFeature> Dependencies
        {
            get
            {
                yield return _netFx4Feature;
                yield return _iisFeature;
                yield return _isapiFeature;

                // A new Feature is built on each enumeration, so repeats across features can only
                // be matched by name, not by instance.
                yield return new Feature("IIS-NetFxExtensibility45");
            }
        }
    }
}
