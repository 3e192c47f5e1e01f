/*
 * Supplies filter components by catalog name and runs diagnostics against a cube connection.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Filters
{
    public interface IFilterProvider
    {
        void RunDiagnostics(ICubeConnectionInfo connection);

        IEnumerable<IFilter> FilterComponentsForCatalog(string catalog);
    }
}
