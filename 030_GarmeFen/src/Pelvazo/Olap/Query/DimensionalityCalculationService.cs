/*
 * Exposes the static dimensionality calculation through IDimensionalityCalculator by passing the
 * query part and connection straight to DimensionalityCalculator.
 */
#nullable enable
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query;

public class DimensionalityCalculationService : IDimensionalityCalculator
{
    public void CalculateDimensionality(IQueryPart? queryPart, ICubeConnectionInfo connection)
    {
        DimensionalityCalculator.CalculateDimensionality(queryPart, connection);
    }
}
