/*
 * Counts no data sources: both methods return zero whatever they are given.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Licensing
{
    public class NullDataSourceCountProvider : IDataSourceCountProvider
    {
        public int CountActiveDataSources() { return 0; }
        public int CountDataSources(IReadOnlyList<ResourceProperties> dataSources) { return 0; }
    }
}
