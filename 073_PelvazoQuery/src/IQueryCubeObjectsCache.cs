/*
 * Asynchronously returns cached query container properties for resource properties, or
 * recalculates them.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Resources;

namespace Pelvazo.Query
{
    public interface IQueryCubeObjectsCache
    {
        Task<QueryPartContainerProperties> GetCachedOrRecalculate(ResourceProperties resourceProperties);
    }
}
