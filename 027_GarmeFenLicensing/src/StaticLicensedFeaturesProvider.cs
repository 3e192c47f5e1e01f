/*
 * Forwards both licensed-feature queries to the LicensedFeaturesProvider passed to the
 * constructor, and offers a settable static Instance for shared access.
 */
using System.Collections.Generic;
namespace GarmeFen.Licensing
{
    public class StaticLicensedFeaturesProvider : IStaticLicensedFeaturesProvider
    {
        private readonly LicensedFeaturesProvider _licensedFeaturesProvider;

        public StaticLicensedFeaturesProvider(LicensedFeaturesProvider licensedFeaturesProvider)
        {
            _licensedFeaturesProvider = licensedFeaturesProvider;
        }
        public bool IsLicensed(string feature)
        {
            return _licensedFeaturesProvider.IsLicensed(feature);
        }

        public IEnumerable<string> LicensedFeatures => _licensedFeaturesProvider.LicensedFeatures;

        /// <summary>
        /// Null until something assigns it, so any read before that assignment gets null.
        /// </summary>
        public static IStaticLicensedFeaturesProvider Instance { get; set; }
    }
}
