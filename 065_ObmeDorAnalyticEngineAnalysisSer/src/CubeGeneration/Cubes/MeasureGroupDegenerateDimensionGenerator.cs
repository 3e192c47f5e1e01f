/*
 * Builds the degenerate measure group dimension for a cube dimension by turning each attribute of
 * its dimension into a measure group attribute. Key attributes go to the key attribute generator
 * and all others to the general attribute generator, while the identifiers generator sanitizes the
 * cube dimension ID. All three collaborators are injected once through the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;
using CubeDimension = ObmeDor.CubeModel.CubeDimension;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
  /// <summary>
  /// Registered with Autofac as a single shared instance exposed through its interface.
  /// </summary>
  [SingleInstance(As = new[] { typeof(IMeasureGroupDegenerateDimensionGenerator) })]
  internal class MeasureGroupDegenerateDimensionGenerator : IMeasureGroupDegenerateDimensionGenerator
  {
    private IMeasureGroupDimensionPelvazoKeyAttributeGenerator dimensionPelvazoKeyAttributeGenerator;
    private IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;
    private IMeasureGroupDimensionAttributeGenerator dimensionAttributeGenerator;

    public MeasureGroupDegenerateDimensionGenerator(
      IMeasureGroupDimensionPelvazoKeyAttributeGenerator dimensionPelvazoKeyAttributeGenerator,
      IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator,
      IMeasureGroupDimensionAttributeGenerator dimensionAttributeGenerator)
    {
      this.dimensionPelvazoKeyAttributeGenerator = dimensionPelvazoKeyAttributeGenerator;
      this.identifiersGenerator = identifiersGenerator;
      this.dimensionAttributeGenerator = dimensionAttributeGenerator;
    }

    // The ID is sanitized rather than copied, and the attributes are materialized into an array so
    // that generation runs once, here.
    public MeasureGroupDimension Generate(CubeDimension cubeDimension)
    {
      return new MeasureGroupDimension(MeasureGroupDimensionType.DegenerateMeasureGroupDimension)
      {
        CubeDimensionId = identifiersGenerator.SanitizeCubeDimensionId(cubeDimension.Id),
        Attributes = GenerateDimensionAttributes(cubeDimension.Dimension).ToArray()
      };
    }

    private IEnumerable<MeasureGroupAttribute> GenerateDimensionAttributes(IDimension dimension)
    {
      // Attribute order is kept; the cast gives both branches of the conditional the common
      // MeasureGroupAttribute type.
      return dimension.Attributes.Select(a => a.IsKey ? dimensionPelvazoKeyAttributeGenerator.Generate(a) : (MeasureGroupAttribute) dimensionAttributeGenerator.Generate(a));
    }
  }
}
