/*
 * Produces cube identifier generators, each built with its own ID encoder and XSD escaper.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    using Autofac.AttributeExtensions;
    using ObmeDor.Core.Analytics.CubeModel;

    [SingleInstance(As = new[] { typeof(IAnalysisServicesCubeIdentifiersGeneratorFactory) })]
    public class AnalysisServicesCubeIdentifiersGeneratorFactory :
        IAnalysisServicesCubeIdentifiersGeneratorFactory
    {
        public IAnalysisServicesCubeIdentifiersGenerator Create()
        {
            // Every call builds a new generator with fresh dependencies, while the factory itself
            // stays a single registered instance.
            return new AnalysisServicesCubeIdentifiersGenerator(
                new CubeIdEncoder(),
                new XsdEscaper());
        }
    }
}
