/*
 * Lists the cube connections and, for a given ConnectionKey, returns the resource references and
 * the resources linked to that connection.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query;

namespace GarmeFen.Resources.ImportExport
{
    public interface IConnectionResourceProvider
    {
        IEnumerable<ICubeConnectionInfo> Connections { get; }
        IEnumerable<IResourceReference> GetResourceReferences(ConnectionKey connectionKey);
        IEnumerable<Resource> GetResources(ConnectionKey connectionKey);
    }
}
