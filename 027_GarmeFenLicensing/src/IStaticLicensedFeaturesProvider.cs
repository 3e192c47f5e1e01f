/*
 * Contract for checking one feature name and listing licensed features.
 */
using System.Collections.Generic;

namespace GarmeFen.Licensing
{
    public interface IStaticLicensedFeaturesProvider
    {
        bool IsLicensed(string feature);
        IEnumerable<string> LicensedFeatures {get;}
    }
}
