/*
 * License that always reports a data source as licensed.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class FreeDataSourceLicense : IDataSourceLicense
    {
        /// <summary>
        /// Never reads the set, so it returns true even when the set is null or empty.
        /// </summary>
        public bool IsLicensed(HashSet<string> permittedDataSources)
        {
            return true;
        }
    }
}
