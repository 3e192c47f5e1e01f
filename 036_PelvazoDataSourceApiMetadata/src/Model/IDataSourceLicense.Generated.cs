/*
 * Answers whether a source is licensed, given a set of permitted data-source strings.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDataSourceLicense
    {
        bool IsLicensed(HashSet<string> permittedDataSources);
    }
}
