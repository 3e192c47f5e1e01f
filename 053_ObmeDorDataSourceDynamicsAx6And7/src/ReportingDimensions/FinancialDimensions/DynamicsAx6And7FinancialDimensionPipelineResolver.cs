/*
 * Finds an existing model pipeline for a Dynamics AX dimension within one data source. A financial
 * tag dimension matches a pipeline that meets two conditions: its loader's source pipeline was
 * created from the financial tag table, and its first step filters DIMENSIONATTRIBUTENAME equal to
 * the dimension name. Any other dimension matches a pipeline created from that dimension's view
 * table. IsPipelineCreated is simply FindPipeline with a null check.
 */
using System.Linq;
using IModel = ObmeDor.Core.DomainModel.IModel;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

public class DynamicsAx6And7FinancialDimensionPipelineResolver : IDynamicsAx6And7FinancialDimensionPipelineResolver
{
    private readonly IReadOnlyModel model;
    private readonly IPipelineColumnSearch pipelineColumnSearch;
    private readonly IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge;
    private readonly ISourcePipelineProvider sourcePipelineProvider;

    public DynamicsAx6And7FinancialDimensionPipelineResolver(
        IReadOnlyModel model,
        IPipelineColumnSearch pipelineColumnSearch,
        IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge,
        ISourcePipelineProvider sourcePipelineProvider)
    {
        this.model = model;
        this.pipelineColumnSearch = pipelineColumnSearch;
        this.pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
        this.sourcePipelineProvider = sourcePipelineProvider;
    }

    public IPipeline? FindPipeline(IConfiguredDataSource dataSource, IDynamicsAxDimension dimension)
    {
        // Returns the first match in the model's pipeline order, or null when none matches.
        var pipeline = model.AllPipelines.FirstOrDefault(
            p => dimension.IsFromFinancialTag()
                     ? IsFromTagPipeline(p, dataSource, dimension.Name)
                     : pipelineCreatedFromTableJudge.IsCreatedFrom(p, DynamicsAxDimensionFromViewDimensionTable.TableId(dimension.Name), dataSource));

        return pipeline;
    }

    public bool IsPipelineCreated(IConfiguredDataSource dataSource, IDynamicsAxDimension dimension) => FindPipeline(dataSource, dimension) is not null;

    private bool IsFromTagPipeline(IPipeline pipeline, IConfiguredDataSource dataSource, string dimensionName)
    {
        // The loader may have no source pipeline. The short-circuit then returns false before the
        // table or filter checks run.
        var sourcePipeline = sourcePipelineProvider.GetSourcePipeline(pipeline.Loader);

        return sourcePipeline is not null &&
               pipelineCreatedFromTableJudge.IsCreatedFrom(sourcePipeline, DynamicsAxDimensionFinancialTagTable.TableId, dataSource) &&
               HasDimensionFilter(pipeline, dimensionName);
    }

    private bool HasDimensionFilter(IPipeline pipeline, string dimensionName)
    {
        // The column is looked up on the pipeline itself, not on its source; when it is absent, no
        // filter can match.
        var dimensionAttributeNameColumn = pipelineColumnSearch.GetColumn(pipeline, "DIMENSIONATTRIBUTENAME");
        if (dimensionAttributeNameColumn is null)
        {
            return false;
        }

        // Only direct Clause children of the first step's root group are inspected. Clauses nested
        // inside subgroups are not searched, and a pipeline without steps makes First throw.
        return pipeline.Steps.First().FilterSettings.RootClauseGroup.Children
                       .OfType<Clause>()
                       .Any(clause => IsDimensionFilterClause(clause, dimensionAttributeNameColumn.Id, dimensionName));
    }

    /// <summary>
    /// A clause matches when all four hold: its column is the DIMENSIONATTRIBUTENAME column, the
    /// operator is Equal, it is not negated, and its value is a literal equal to the dimension
    /// name. Column and parameter values never match, and a null ValueExpression yields null, which
    /// fails the == true test.
    /// </summary>
    private static bool IsDimensionFilterClause(Clause clause, ColumnId dimensionAttributeNameColumnId, string dimensionName) =>
        clause.Column?.ColumnId == dimensionAttributeNameColumnId &&
        clause.Operator == OperatorType.Equal &&
        !clause.Not &&
        clause.ValueExpression?.Match(
            column => false,
            literal => literal.Value == dimensionName,
            parameter => false) == true;
}
