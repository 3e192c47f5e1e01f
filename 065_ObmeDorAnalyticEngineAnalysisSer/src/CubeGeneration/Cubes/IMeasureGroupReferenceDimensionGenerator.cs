/*
 * Builds a reference MeasureGroupDimension in one of two ways: from a pipeline with a
 * ResolvedReferenceRelationship, or from a SmartReferenceRelationship alone. Both overloads also
 * receive the input-side cube dimension list.
 */
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal interface IMeasureGroupReferenceDimensionGenerator
    {
        MeasureGroupDimension GenerateReferenceDimension(IPipeline pipeline, ResolvedReferenceRelationship relationship, IReadOnlyList<ObmeDor.CubeModel.CubeDimension> cubeDimensions);
        MeasureGroupDimension GenerateReferenceDimension(SmartReferenceRelationship relationship, IReadOnlyList<ObmeDor.CubeModel.CubeDimension> cubeDimensions);
    }
}
