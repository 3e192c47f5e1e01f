/*
 * Produces the MeasureGroupAttribute for a dimension key attribute inside a regular relationship.
 * The relationship comes either as a pipeline plus an IResolvedReportingRelationship or as a
 * SmartRegularRelationship, the same overload pair as IMeasureGroupRegularDimensionGenerator.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal interface IMeasureGroupRegularDimensionPelvazoKeyAttributeGenerator
    {
        MeasureGroupAttribute Generate(IPipeline pipeline, IResolvedReportingRelationship relationship, DimensionAttribute dimensionKeyAttribute);
        MeasureGroupAttribute Generate(SmartRegularRelationship relationship, DimensionAttribute dimensionKeyAttribute);
    }
}
