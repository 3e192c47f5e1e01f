/*
 * Declares how cube object names are produced from pipeline, column and analytics metadata: names
 * for column measures, count measures, dimension attributes, hierarchies, dimensions and measure
 * groups. Each method returns a plain string.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.Analytics.CubeModel
{
    public interface ISanitizingCubeIdentifiersGenerator
    {
        /// <summary>
        /// Receives the owning pipeline along with the column and a caller-supplied flag, so the
        /// name can depend on all three.
        /// </summary>
        string GenerateColumnMeasureName(IPipeline pipeline, IColumnWithAnalytics column, bool useBareDisplayNamesForMeasures);
        string GenerateCountMeasureName(IPipelineAnalytics pipelineAnalytics);
        string GenerateDimensionAttributeName(IColumn column);
        string GenerateHierarchyName(IHierarchyAnalytics hierarchy);
        string GenerateDimensionName(IPipeline pipeline);
        string GenerateMeasureGroupName(IPipeline pipeline);
    }
}
