/*
 * Collects cube connections from resources. Only resources implementing IHasCubeConnections
 * contribute, null connections are dropped and duplicates are removed. The accessible variants
 * also keep only connections whose server reports that the current user has access.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources
{
  public static class ResourceExtensions
  {
    /// <summary>
    /// Two connections count as duplicates when their Key() values are equal; Distinct keeps the
    /// first one seen.
    /// </summary>
    public static IEnumerable<ICubeConnectionInfo> GetAllConnections(this IEnumerable<Resource> resources)
    {
      var comparer = GenericEqualityComparer.PropertyComparer<ICubeConnectionInfo, ConnectionKey>(c => c.Key());
      return resources.GetAllConnections(comparer);
    }

    public static IEnumerable<ICubeConnectionInfo> GetAllConnections(this IEnumerable<Resource> resources, IEqualityComparer<ICubeConnectionInfo> equalityComparer)
    {
      return resources.OfType<IHasCubeConnections>().SelectMany(resource => resource.Connections).NotNull().Distinct(equalityComparer);
    }

    public static IEnumerable<ICubeConnectionInfo> GetAllAccessibleConnections(this IEnumerable<Resource> resources)
    {
      return resources.GetAllConnections().Accessible();
    }

    public static IEnumerable<ICubeConnectionInfo> Accessible(this IEnumerable<ICubeConnectionInfo> connections)
    {
      return connections.Where(connection => connection.ServerConnectionInfo.CurrentUserHasAccess);
    }
  }
}
