/*
 * License granted only when its key appears in the caller's permitted set.
 */
using System;
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class RestrictedDataSourceLicense : IDataSourceLicense
    {
        private string _licenseKey;

        public RestrictedDataSourceLicense(string licenseKey)
        {
            _licenseKey = licenseKey;
        }

        /// <summary>
        /// Membership uses the set's own comparer; a null set throws here.
        /// </summary>
        public bool IsLicensed(HashSet<string> permittedDataSources)
        {
            return permittedDataSources.Contains(_licenseKey);
        }
    }
}
