/*
 * A filter provider with no filters; the one shared Instance yields an empty sequence for every
 * catalog and does nothing on diagnostics.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Query.Filters;

public class NullFilterProvider : IFilterProvider
{
    /// <summary>
    /// Private, so outside code uses Instance rather than new copies.
    /// </summary>
    private NullFilterProvider()
    {
    }
    public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
    {
        yield break;
    }

    public void RunDiagnostics(ICubeConnectionInfo? connection)
    {
    }

    public static readonly IFilterProvider Instance = new NullFilterProvider();
}
