/*
 * Builds the choice list of table elements, one per pipeline in input order, by handing each
 * pipeline to the table element generator.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

[SingleInstance(As = [typeof(IDataSourceViewXsTableChoiceGenerator)])]
internal class DataSourceViewXsTableChoiceGenerator : IDataSourceViewXsTableChoiceGenerator {
    private readonly IDataSourceViewXsTableElementGenerator _tableElementGenerator;

    public DataSourceViewXsTableChoiceGenerator(IDataSourceViewXsTableElementGenerator tableElementGenerator) {
        _tableElementGenerator = tableElementGenerator;
    }

    /// <summary>
    /// With no pipelines, Elements is null instead of an empty array, so the choice carries no
    /// element list.
    /// </summary>
    public DataSourceViewXsTableChoice Generate(IReadOnlyList<PipelineTableInformation> pipelines) => new() {
        Elements = pipelines
            .Select(p => _tableElementGenerator.Generate(p))
            .NullIfEmpty()?
            .ToArray()
    };
}
