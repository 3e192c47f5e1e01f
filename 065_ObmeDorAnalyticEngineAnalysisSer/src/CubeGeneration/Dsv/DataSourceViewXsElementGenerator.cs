/*
 * Assembles the top-level dataset element of the data source view schema from the per-pipeline
 * table information. The table choice holds one table element per pipeline. Unique constraints are
 * generated only for pipelines whose TableKeys are not empty.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.Relational;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

[SingleInstance(As = [typeof(IDataSourceViewXsElementGenerator)])]
internal class DataSourceViewXsElementGenerator : IDataSourceViewXsElementGenerator {
    private readonly IDataSourceViewXsTableChoiceComplexTypeGenerator _complexTypeGenerator;
    private readonly IDataSourceViewXsUniqueGenerator _uniqueGenerator;
    private readonly IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;

    public DataSourceViewXsElementGenerator(
        IDataSourceViewXsTableChoiceComplexTypeGenerator complexTypeGenerator,
        IDataSourceViewXsUniqueGenerator uniqueGenerator,
        IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator) {
        _complexTypeGenerator = complexTypeGenerator;
        _uniqueGenerator = uniqueGenerator;
        _identifiersGenerator = identifiersGenerator;
    }

    /// <summary>
    /// Name comes from the same GenerateDataSourceViewSchemaId call that the schema generator uses
    /// for the schema Id. When no pipeline has table keys, Unique becomes null rather than an empty
    /// array, through NullIfEmpty and the null-conditional ToArray.
    /// </summary>
    public DataSourceViewXsElement Generate(IReadOnlyList<PipelineTableInformation> pipelineTableInformation) => new() {
        Name = _identifiersGenerator.GenerateDataSourceViewSchemaId(),
        IsDataSet = true,
        UseCurrentLocale = true,
        ComplexType = _complexTypeGenerator.Generate(pipelineTableInformation),
        Unique = pipelineTableInformation
            .Where(HasKeyColumns)
            .Select(_uniqueGenerator.Generate)
            .NullIfEmpty()?
            .ToArray()
    };

    /// <summary>
    /// A pipeline whose TableKeys sequence is empty gets no unique element.
    /// </summary>
    private static bool HasKeyColumns(PipelineTableInformation pipeline) =>
        pipeline.TableKeys.Any();
}
