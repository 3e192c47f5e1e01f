/*
 * Builds a granularity measure group attribute from a dimension's key attribute. Every key column
 * of that attribute becomes a reference column made by the column generator. Unlike the
 * regular-dimension variant in this folder, no relationship mapping is consulted: the key columns
 * are taken as they stand.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    [SingleInstance(As = new[] { typeof(IMeasureGroupDimensionPelvazoKeyAttributeGenerator) })]
    internal class MeasureGroupDimensionPelvazoKeyAttributeGenerator : IMeasureGroupDimensionPelvazoKeyAttributeGenerator
    {
        private readonly IColumnGenerator             columnGenerator;
        private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;

        public MeasureGroupDimensionPelvazoKeyAttributeGenerator(
            IColumnGenerator             columnGenerator,
            IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator
            )
        {
            this.columnGenerator  = columnGenerator;
            this.identifiersGenerator = identifiersGenerator;
        }

        // KeyColumns keeps the order of the attribute's KeyColumns. An attribute with no key
        // columns yields an empty array.
        public MeasureGroupAttribute Generate(DimensionAttribute dimensionKeyAttribute)
        {
            return new MeasureGroupAttribute
            {
                AttributeId    = identifiersGenerator.SanitizeDimensionAttributeId(dimensionKeyAttribute.Id),
                AttributeType  = MeasureGroupAttributeType.Granularity,
                KeyColumns     = dimensionKeyAttribute.KeyColumns.Select(c => columnGenerator.GenerateReferenceColumn(c)).ToArray()
            };
        }
    }
}
