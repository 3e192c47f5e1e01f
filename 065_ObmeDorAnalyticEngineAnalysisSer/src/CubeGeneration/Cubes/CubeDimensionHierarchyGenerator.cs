/*
 * Turns a model hierarchy into the cube-side hierarchy entry, which carries only the sanitized
 * hierarchy id. It is registered with Autofac as one shared instance under
 * ICubeDimensionHierarchyGenerator, which the cube dimension generator calls for each hierarchy.
 */
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    [SingleInstance(As = new[] { typeof(ICubeDimensionHierarchyGenerator) })]
    internal class CubeDimensionHierarchyGenerator : ICubeDimensionHierarchyGenerator
    {
        private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;

        public CubeDimensionHierarchyGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
        {
            this.identifiersGenerator = identifiersGenerator;
        }

        public CubeDimensionHierarchy Generate(CHierarchy hierarchy)
        {
            return new CubeDimensionHierarchy
            {
                HierarchyId = identifiersGenerator.SanitizeHierarchyId(hierarchy.Id)
            };
        }
    }
}
