/*
 * Describes a persisted query resource that joins query-part, schema-object, reference and
 * cube-connection containers with the MDX query it is based on.
 */
using System.Collections.Generic;
using NodaTime;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Uniques;
using Pelvazo.Mdx;
using Pelvazo.Olap.Amo;
using Pelvazo.Olap.Query.ResourceExtraction;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.SchemaRemapping;
using Node = System.Collections.Generic.KeyValuePair<Pelvazo.Query.CubeModel.ICubeDefinition, Pelvazo.Serialization.SerializableUnknownType<Pelvazo.Query.QueryParts.IQueryPart>>;
using PT = Pelvazo.Query.QueryParts.IQueryPart;
using MdxClass = Pelvazo.Mdx.MdxClass;

namespace Pelvazo.Olap.Query
{
    public interface IQueryResource : IQueryPartContainer, ISchemaObjectContainer, IReferencesContainer, IHasCubeConnections, IPersistedObject
    {
         /// <summary>
         /// Get-only here, so holders of an IQueryResource can read the base query but cannot
         /// replace it through this interface.
         /// </summary>
         MdxQuery BaseQuery { get; } 
    }
}
