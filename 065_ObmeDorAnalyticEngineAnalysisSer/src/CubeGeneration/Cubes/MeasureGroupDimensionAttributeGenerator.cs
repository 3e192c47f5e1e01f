/*
 * Maps a cube dimension attribute to the attribute entry that a measure group uses to join that
 * dimension. The entry is always a Regular attribute with a sanitized id and inherited key
 * columns.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    /// <summary>
    /// Registered with Autofac as one shared instance exposed through
    /// IMeasureGroupDimensionAttributeGenerator. It holds only its injected generators, so sharing
    /// it carries no per-call state.
    /// </summary>
    [SingleInstance(As = [typeof(IMeasureGroupDimensionAttributeGenerator)])]
    internal class MeasureGroupDimensionAttributeGenerator : IMeasureGroupDimensionAttributeGenerator
    {
        private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;
        private readonly IColumnGenerator columnGenerator;

        public MeasureGroupDimensionAttributeGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator, IColumnGenerator columnGenerator)
        {
            this.identifiersGenerator = identifiersGenerator;
            this.columnGenerator = columnGenerator;
        }

        public MeasureGroupAttribute Generate(DimensionAttribute dimensionAttribute) =>
            new()
            {
                AttributeId = identifiersGenerator.SanitizeDimensionAttributeId(dimensionAttribute.Id),
                AttributeType = MeasureGroupAttributeType.Regular,
                KeyColumns = dimensionAttribute.KeyColumns.Select(c => columnGenerator.GenerateInheritedColumn(c)).ToArray()
            };
    }
}
