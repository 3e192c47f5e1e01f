/*
 * Two overloads create a regular MeasureGroupDimension, one from a pipeline and an
 * IResolvedReportingRelationship, the other from a SmartRegularRelationship with no pipeline. Each
 * also gets the input-side cube dimensions.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal interface IMeasureGroupRegularDimensionGenerator
    {
        MeasureGroupDimension Generate(IPipeline pipeline, IResolvedReportingRelationship relationship, IReadOnlyList<ObmeDor.CubeModel.CubeDimension> cubeDimensions);
        MeasureGroupDimension Generate(SmartRegularRelationship relationship, IReadOnlyList<ObmeDor.CubeModel.CubeDimension> cubeDimensions);
    }
}
