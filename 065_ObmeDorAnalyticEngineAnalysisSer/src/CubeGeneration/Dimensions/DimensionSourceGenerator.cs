/*
 * Creates a dimension's source binding as a data source view binding whose id comes from the
 * identifiers generator. It takes no input from the dimension, so the binding depends only on that
 * generator.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;

internal class DimensionSourceGenerator : IDimensionSourceGenerator
{
    private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;

    public DimensionSourceGenerator(IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
    {
        this.identifiersGenerator = identifiersGenerator;
    }

    public Binding Generate()
    {
        return new Binding(BindingType.DataSourceViewBinding){DataSourceViewId = identifiersGenerator.GenerateDataSourceViewId()};
    }
}
