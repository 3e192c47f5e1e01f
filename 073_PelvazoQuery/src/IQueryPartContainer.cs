using System.Collections.Generic;
using GarmeFen.Core.Uniques;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.SchemaRemapping;

namespace Pelvazo.Query
{
    /// <summary>
    ///  Startup init is performed on this interface.
    /// Its OK to do start-up linking or correcting / disabling of objects that cant be expected to optionally be defined in an extended interface.
    /// </summary>
    public interface IQueryPartContainer : ISchemaObjectContainer, IReferencesContainer, IHasCubeConnections
    {
        /// <summary>
        /// Top-level query parts, each tied to a connection.
        /// </summary>
        IEnumerable<ConnectionQueryPart> ConnectionKeyedTopLevelQueryParts { get; }
        /// <summary>
        /// The calculator is passed in, so a container can be populated with any implementation
        /// against the given connection.
        /// </summary>
        void PopulateDimensionality(ICubeConnectionInfo cubeConnectionInfo, IDimensionalityCalculator dimensionalityCalculator);
    }
}
