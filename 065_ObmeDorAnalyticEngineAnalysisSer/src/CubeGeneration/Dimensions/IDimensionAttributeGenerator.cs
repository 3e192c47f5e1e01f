/*
 * Maps one input-side attribute to a Dimensions DimensionAttribute and also receives the complete
 * attribute list as context.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions
{
    public interface IDimensionAttributeGenerator
    {
        DimensionAttribute Generate(ObmeDor.CubeModel.DimensionAttribute column, IReadOnlyList<ObmeDor.CubeModel.DimensionAttribute> allAttributes);
    }
}
