/*
 * Holds a cube mapping set under a parent id, together with the list of model-to-server mappings.
 * MapModelServer links a model id to a model server id and is given a resource repository to work
 * with. NotifyConnectionChanged receives the key of a connection that changed.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Query;

namespace GarmeFen.Resources.DataSources
{
    public interface ICubeMappingProvider
    {
        Guid ParentId { get; }
        CubeMappingSet CubeMappingSet { get; }
        IReadOnlyCollection<ModelServerMapping> ModelServerMappings { get; }
        
        void MapModelServer(Guid modelId, Guid modelServerId, IResourceRepository resourceRepository);

        void NotifyConnectionChanged(ConnectionKey connectionKey);
    }
}
