/*
 * Counts licensed data sources, either in total or within a supplied list of data source
 * properties.
 */
using System.Collections.Generic;

using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Licensing
{
    public interface ILicensedDataSourceCountProvider
    {
        int GetTotalLicensedDataSourceCount();
        int GetLicensedDataSourceCount(IReadOnlyList<ResourceProperties> dataSources);
    }
}
