/*
 * Signals missing licensed features, passing the base both a fixed English message and a localized
 * one built from LicensingText.Error_UnlicensedFeatures.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Exceptions;
using GarmeFen.Licensing;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// An exception thrown when a feature is not licensed.
    /// </summary>
    public class FeatureUnlicensedException : LocalizedException
    {
        /// <summary>
        /// Both texts embed the feature names joined by ", ", so missing A and B read "A, B".
        /// </summary>
        public FeatureUnlicensedException(IReadOnlyList<string> unlicensedFeatures)
            : base("The following licensed feature(s) are missing: " + string.Join(", ", unlicensedFeatures) ,
                string.Format(LicensingText.Error_UnlicensedFeatures, string.Join(", ", unlicensedFeatures)))
        {

        }
    }
}
