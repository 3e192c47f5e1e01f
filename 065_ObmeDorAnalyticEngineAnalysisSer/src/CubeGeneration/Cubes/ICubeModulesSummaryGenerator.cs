/*
 * Builds ModuleSummary items from the input-side cube dimensions and the Core.Analytics measure
 * groups, and returns them as a read-only list.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core.Analytics.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    public interface ICubeModulesSummaryGenerator
    {
        IReadOnlyList<ModuleSummary> Generate(IReadOnlyList<ObmeDor.CubeModel.CubeDimension> cubeDimensions, IReadOnlyList<MeasureGroup> measureGroups);
    }
}
