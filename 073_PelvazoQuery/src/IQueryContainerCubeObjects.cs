/*
 * Collects the cube objects a query part container uses, from the container or its properties for
 * a named database, or keyed by string.
 */
using System.Collections.Generic;

namespace Pelvazo.Query
{
    public interface IQueryContainerCubeObjects
    {
        QueryCubeObjectCollection CubeObjectsUsedByQueryContainer(IQueryPartContainer queryPartContainer, string databaseName);
        QueryCubeObjectCollection CubeObjectsUsedByQueryContainer(QueryPartContainerProperties queryPartContainerProperties, string databaseName);
        Dictionary<string, QueryCubeObjectCollection> KeyedCubeObjectsUsedByQueryContainer(IQueryPartContainer queryPartContainer);
    }
}
