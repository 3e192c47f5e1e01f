/*
 * Computes dimensionality for a single query part against a cube connection; the call returns no
 * value.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query
{
    /// <summary>
    /// Calculates dimensionality for ConnectionQueryParts
    /// </summary>
    public interface IDimensionalityCalculator
    {
        void CalculateDimensionality(IQueryPart queryPart, ICubeConnectionInfo connection);
    }
}
