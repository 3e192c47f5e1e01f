/*
 * Maps one attribute to an AttributeRelationship. The alias below makes DimensionAttribute mean
 * the input-side type, not the one in the Dimensions namespace.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dimensions;
using ObmeDor.CubeModel;
using DimensionAttribute = ObmeDor.CubeModel.DimensionAttribute;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions
{
    public interface IAttributeRelationshipGenerator
    {
        AttributeRelationship Generate(DimensionAttribute attribute);
    }
}
