/*
 * Counter that always returns zero, both for the total and for any list of data sources passed in.
 * It never reads the list, so a null or empty list also gives zero.
 */
using System.Collections.Generic;
using Autofac;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Licensing
{
    public class NullLicensedDataSourceCountProvider : ILicensedDataSourceCountProvider
    {
        public int GetTotalLicensedDataSourceCount() => 0;
        public int GetLicensedDataSourceCount(IReadOnlyList<ResourceProperties> dataSources) => 0;
    }
}
