/*
 * Three small enums for measure group dimensions, measure group attributes and script error
 * handling; the first member of each has value zero and is its default.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes
{
    public enum MeasureGroupDimensionType
    {
        RegularMeasureGroupDimension,
        DegenerateMeasureGroupDimension,
        ManyToManyMeasureGroupDimension,
        ReferenceMeasureGroupDimension
    }

    public enum MeasureGroupAttributeType
    {
        Regular,
        Granularity
    }

    public enum ScriptErrorHandlingMode
    {
        IgnoreNone,
        IgnoreAll
    }
}
