// Written from its callers (cube model, existing dimensions provider, view model builder), like the NAV
// connector's resolver: a Business Central dimension's pipeline is built over the dimension set entries table
// and keeps only the rows whose dimension code equals the dimension's code (a filter on its first step).
using System.Linq;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsBCCloud.Api;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// One shared instance holds only its three services, so every answer depends only on the
    /// arguments.
    /// </summary>
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(IDynamicsBcCloudFinancialDimensionPipelineResolver) })]
    public class DynamicsBcCloudFinancialDimensionPipelineResolver : IDynamicsBcCloudFinancialDimensionPipelineResolver
    {
        private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;
        private readonly IPipelineColumnSearch _pipelineColumnSearch;
        private readonly ISourcePipelineProvider _sourcePipelineProvider;

        public DynamicsBcCloudFinancialDimensionPipelineResolver(
            IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge,
            IPipelineColumnSearch pipelineColumnSearch,
            ISourcePipelineProvider sourcePipelineProvider)
        {
            _pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
            _pipelineColumnSearch = pipelineColumnSearch;
            _sourcePipelineProvider = sourcePipelineProvider;
        }

        // Scans every pipeline in the model and stops at the first that passes
        // IsFromDimensionTable.
        public bool IsPipelineCreated(IReadOnlyModel model, IConfiguredDataSource dataSource, DynamicsBcCloudDimension dimension)
            => model.AllPipelines.Any(p => IsFromDimensionTable(p, dataSource, dimension));

        public bool IsFromDimensionTable(IPipeline pipeline, IConfiguredDataSource dataSource, DynamicsBcCloudDimension dimension)
        {
            // The test is applied to the pipeline the loader reads from, not to the pipeline
            // itself; a pipeline with no such source never matches.
            var sourcePipeline = _sourcePipelineProvider.GetSourcePipeline(pipeline.Loader);

            if (sourcePipeline == null
                || !_pipelineCreatedFromTableJudge.IsCreatedFrom(sourcePipeline, DynamicsBcCloudSchema.DimensionSetEntry.TableId.ToVirtual(), dataSource))
            {
                return false;
            }

            // The code column is found by name in the source, and its database name then locates
            // the matching column in this pipeline. A miss at either stage returns false.
            var dimensionCodeColumn = _pipelineColumnSearch.GetColumn(sourcePipeline, DynamicsBcCloudSchema.DimensionSetEntry.Columns.DimensionCode);

            // The filter refers to the column as it appears in this pipeline.
            var pipelineDimensionCodeColumn = dimensionCodeColumn == null
                ? null
                : _pipelineColumnSearch.GetSourceColumn(pipeline, dimensionCodeColumn.Name.Database.Value);

            if (pipelineDimensionCodeColumn == null)
            {
                return false;
            }

            // Only direct clauses of the first step's root group are checked, which is where the
            // factory's AddFilters puts the filter. Clauses in nested groups or on later steps are
            // not seen.
            return pipeline.Steps.First().FilterSettings.RootClauseGroup.Children.OfType<Clause>()
                .Any(clause => IsDimensionFilterClause(clause, pipelineDimensionCodeColumn.Id, dimension.Code.Value));
        }

        // Matches only an Equal, non-negated clause on the code column with a literal equal to the
        // code, compared case-sensitively with ==. Column and parameter values never match. For
        // example, DimensionCode = 'AREA' matches code AREA but not area.
        private static bool IsDimensionFilterClause(Clause clause, ColumnId dimensionCodeColumnId, string dimensionCode)
            => clause.Column?.ColumnId == dimensionCodeColumnId
               && clause.Operator == OperatorType.Equal
               && !clause.Not
               && clause.ValueExpression?.Match(
                   column => false,
                   literal => literal.Value == dimensionCode,
                   parameter => false) == true;
    }
}
