using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Analytics.CubeModel;

/// <summary>
/// Provides the means to sanitize cube model identifiers.
/// </summary>
/// <remarks>
/// The need for sanitizing is because of a combination of rules and limitations imposed by external systems
/// (e.g. cube technologies).
/// It may require augmenting identifiers with additional information to form a final unique base
/// (e.g. for role-playing dimensions).
/// </remarks>
[InstancePerLifetimeScope(
    As = [typeof(ISanitizingCubeIdentifiersGenerator)
    ])]
public class SanitizingCubeIdentifiersGenerator : ISanitizingCubeIdentifiersGenerator
{
    /// <summary>
    /// The model generator produces raw names. The cube identifiers generator cleans them up for
    /// the target cube technology.
    /// </summary>
    private ICubeModelIdentifiersGenerator _cubeModelIdentifiersGenerator;
    private ICubeIdentifiersGenerator _cubeIdentifiersGenerator;

    /// <summary>
    /// Creates a new instance of the <see cref="SanitizingCubeIdentifiersGenerator"/> class.
    /// </summary>
    /// <param name="cubeModelIdentifiersGenerator">The cube model identifiers generator.</param>
    /// <param name="cubeIdentifiersGenerator">The cube identifiers generator.</param>
    public SanitizingCubeIdentifiersGenerator(
        ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator,
        ICubeIdentifiersGenerator cubeIdentifiersGenerator)
    {
        _cubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
        _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
    }


    /// <inheritdoc />
    public string GenerateColumnMeasureName(IPipeline pipeline, IColumnWithAnalytics column, bool useBareDisplayNamesForMeasures)
    {
        // The raw name is built first and then cleaned up. The sanitizer receives the strongly
        // typed measure name.
        return _cubeIdentifiersGenerator.SanitizeMeasureName(_cubeModelIdentifiersGenerator.GenerateColumnMeasureName(pipeline, column, useBareDisplayNamesForMeasures));
    }

    /// <inheritdoc />
    public string GenerateCountMeasureName(IPipelineAnalytics pipelineAnalytics)
    {
        return _cubeIdentifiersGenerator.SanitizeMeasureName(_cubeModelIdentifiersGenerator.GenerateCountMeasureName(pipelineAnalytics));
    }

    /// <inheritdoc />
    public string GenerateDimensionAttributeName(IColumn column)
    {
        // The raw name is the column's database name, which is then cleaned up with the dimension
        // attribute rules.
        return _cubeIdentifiersGenerator.SanitizeDimensionAttributeName(_cubeModelIdentifiersGenerator.GenerateAttributeName(column));
    }

    /// <inheritdoc />
    public string GenerateHierarchyName(IHierarchyAnalytics hierarchy)
    {
        return _cubeIdentifiersGenerator.SanitizeHierarchyName(_cubeModelIdentifiersGenerator.GenerateHierarchyName(hierarchy));
    }

    /// <inheritdoc />
    public string GenerateDimensionName(IPipeline pipeline)
    {
        // The name is built from the pipeline overload, so the derived pipeline name is used and
        // relationship names play no part here.
        return _cubeIdentifiersGenerator.SanitizeCubeDimensionName(_cubeModelIdentifiersGenerator.GenerateCubeDimensionName(pipeline));
    }

    /// <inheritdoc />
    public string GenerateMeasureGroupName(IPipeline pipeline)
    {
        // The raw name comes from the cube identifiers generator, not from the model generator,
        // and is wrapped in a MeasureGroupName before being cleaned up by the same generator.
        return _cubeIdentifiersGenerator.SanitizeMeasureGroupName(new ObmeDor.CubeModel.MeasureGroupName(_cubeIdentifiersGenerator.GenerateMeasureGroupName(pipeline)));
    }
}
