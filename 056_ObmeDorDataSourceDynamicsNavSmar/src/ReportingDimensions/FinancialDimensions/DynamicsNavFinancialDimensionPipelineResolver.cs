/*
 * Finds the pipeline in a model that reads a given Dynamics NAV dimension by scanning every
 * pipeline and returning the first match. A pipeline matches when the source pipeline behind its
 * loader was created from a dimension table of the same data source, and its first step filters
 * the dimension-code column to the dimension's code. Models with SourceDimensionsVersion 2 or
 * higher check against the dimension set entry table. Older models check against the dimension
 * values table. Apart from its three injected collaborators the class keeps no state, so one
 * shared instance serves every call.
 */
namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

using System.Linq;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.ModelUpdating;

[Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IDynamicsNavFinancialDimensionPipelineResolver) })]
public class DynamicsNavFinancialDimensionPipelineResolver : IDynamicsNavFinancialDimensionPipelineResolver
{
    private IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge;
    private IPipelineColumnSearch pipelineColumnSearch;
    private ISourcePipelineProvider sourcePipelineProvider;

    public DynamicsNavFinancialDimensionPipelineResolver(
        IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge,
        IPipelineColumnSearch pipelineColumnSearch,
        ISourcePipelineProvider sourcePipelineProvider)
    {
        this.pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
        this.pipelineColumnSearch = pipelineColumnSearch;
        this.sourcePipelineProvider = sourcePipelineProvider;
    }

    public bool IsPipelineCreated(
        IReadOnlyModel model,
        IConfiguredDataSource dataSource,
        IDynamicsNavDimension dimension)
    {
        // Runs the same full scan as FindPipeline, so it costs as much as a lookup.
        return this.FindPipeline(model, dataSource, dimension) != null;
    }

    public IPipeline? FindPipeline(
        IReadOnlyModel model,
        IConfiguredDataSource dataSource,
        IDynamicsNavDimension dimension)
    {
        // Returns null when nothing matches, including for a model with no pipelines. When several
        // pipelines match, only the first in AllPipelines order is returned.
        return model.AllPipelines.FirstOrDefault(p =>
            this.IsFromDimensionTable(model, p, dataSource, dimension));
    }

    public bool IsFromDimensionTable(
        IReadOnlyModel model,
        IPipeline pipeline,
        IConfiguredDataSource dataSource,
        IDynamicsNavDimension dimension)
    {
        // A version of 2 or more takes the dimension-set-entry path. Versions 0 and 1 fall through
        // to the legacy check below.
        if (model.SourceDimensionsVersion >= 2)
        {
            var sourcePipeline = this.sourcePipelineProvider.GetSourcePipeline(pipeline.Loader);

            if (sourcePipeline != null &&
                this.pipelineCreatedFromTableJudge.IsCreatedFrom(
                    sourcePipeline,
                    DynamicsNavSchema.DimensionSetEntry.TableId,
                    dataSource))
            {
                // The code column is looked up in the source pipeline, where the table's columns
                // are defined. Only its database name is passed on, so it can be matched to a
                // column of the pipeline under test.
                var dimensionCodeColumn = this.pipelineColumnSearch.GetColumn(
                    sourcePipeline,
                    DynamicsNavSchema.DimensionSetEntry.Columns.DimensionCode);

                if (dimensionCodeColumn != null)
                {
                    return HasDimensionFilter(
                        pipeline,
                        dimension,
                        dimensionCodeColumn.Name.Database);
                }
            }

            // A version 2+ model that fails any of these checks gets false here and never falls
            // back to the legacy test.
            return false;
        }

        return LegacyIsFromDimensionTable(pipeline, dataSource, dimension);
    }

    private bool HasDimensionFilter(
        IPipeline pipeline,
        IDynamicsNavDimension dimension,
        DatabaseName dimensionCodeColumnName)
    {
        // Maps the database name to the column of this pipeline. Filter clauses refer to that
        // column's Id, not to the source pipeline's column.
        var sourceDimensionCodeColumn = this.pipelineColumnSearch.GetSourceColumn(
            pipeline,
            dimensionCodeColumnName.Value);

        if (sourceDimensionCodeColumn == null)
        {
            return false;
        }

        // Only direct clauses of the first step's root group are examined. Nested groups are
        // dropped by OfType, and First throws if the pipeline has no steps.
        var clauses = pipeline
            .Steps.First()
            .FilterSettings
            .RootClauseGroup
            .Children
            .OfType<Clause>();

        return clauses.Any(clause => IsDimensionFilterClause(
            clause,
            sourceDimensionCodeColumn.Id,
            dimension.Code.Value));
    }

    private bool LegacyIsFromDimensionTable(
        IPipeline pipeline,
        IConfiguredDataSource dataSource,
        IDynamicsNavDimension dimension)
    {
        var sourcePipeline = this.sourcePipelineProvider.GetSourcePipeline(pipeline.Loader);

        return
            sourcePipeline != null &&
            this.pipelineCreatedFromTableJudge.IsCreatedFrom(
                sourcePipeline,
                DynamicsNavSchema.DimensionValues.TableId,
                dataSource) &&
            LegacyHasDimensionFilter(pipeline, dimension);
    }

    private bool LegacyHasDimensionFilter(IPipeline pipeline, IDynamicsNavDimension dimension)
    {
        // The legacy path finds the code column in the pipeline itself rather than through its
        // source.
        var dimensionCodeColumn = this.pipelineColumnSearch.GetColumn(
            pipeline,
            DynamicsNavSchema.DimensionValues.Columns.DimensionCode);

        if (dimensionCodeColumn == null)
        {
            return false;
        }

        var clauses = pipeline
            .Steps.First()
            .FilterSettings
            .RootClauseGroup
            .Children
            .OfType<Clause>();

        return clauses.Any(clause => IsDimensionFilterClause(
            clause,
            dimensionCodeColumn.Id,
            dimension.Code.Value));
    }

    private static bool IsDimensionFilterClause(
        Clause clause,
        ColumnId dimensionCodeColumnId,
        string dimensionCode)
    {
        // Only a non-negated equality on the code column qualifies. A clause with no column fails
        // the comparison through the null-conditional.
        if (clause.Column?.ColumnId == dimensionCodeColumnId &&
            clause.Operator == OperatorType.Equal &&
            clause.Not == false)
        {
            // Only a literal value can match, using ordinal string equality, so a code differing
            // only in case does not match. Column or parameter values, or a missing expression
            // that gives null, all end as false through the == true test.
            return clause.ValueExpression?.Match(
                column => false,
                literal => literal.Value == dimensionCode,
                parameter => false) == true;
        }

        return false;
    }
}
