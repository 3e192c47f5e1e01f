/*
 * Turns a model dimension attribute into its Analysis Services cube counterpart, which carries
 * only the sanitized attribute id. The class is registered with Autofac as one shared instance
 * exposed through ICubeDimensionAttributeGenerator.
 */
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    [SingleInstance(As = new[] { typeof(ICubeDimensionAttributeGenerator) })]
    internal class CubeDimensionAttributeGenerator : ICubeDimensionAttributeGenerator
    {
        private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;

        public CubeDimensionAttributeGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
        {
            this.identifiersGenerator = identifiersGenerator;
        }

        // Only the id is carried over. Name, key columns and the other attribute settings are not
        // copied here.
        public CubeDimensionAttribute Generate(DimensionAttribute attribute)
        {
            return new CubeDimensionAttribute
            {
                AttributeId = identifiersGenerator.SanitizeDimensionAttributeId(attribute.Id)
            };
        }
    }
}
