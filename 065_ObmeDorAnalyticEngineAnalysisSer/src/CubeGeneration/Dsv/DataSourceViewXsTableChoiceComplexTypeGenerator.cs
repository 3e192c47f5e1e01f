/*
 * Wraps the table choice for all pipelines in the complex type used by the dataset element,
 * passing the pipeline list straight to the choice generator.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

[SingleInstance(As = [typeof(IDataSourceViewXsTableChoiceComplexTypeGenerator)])]
internal class DataSourceViewXsTableChoiceComplexTypeGenerator : IDataSourceViewXsTableChoiceComplexTypeGenerator {
    private readonly IDataSourceViewXsTableChoiceGenerator _choiceGenerator;

    public DataSourceViewXsTableChoiceComplexTypeGenerator(IDataSourceViewXsTableChoiceGenerator choiceGenerator) {
        _choiceGenerator = choiceGenerator;
    }

    public DataSourceViewXsTableChoiceComplexType Generate(IReadOnlyList<PipelineTableInformation> pipelines) => new() {
        Choice = _choiceGenerator.Generate(pipelines)
    };
}
