// Written from its callers and the pipeline factory beside it, like the NAV connector's resolver: a Sage X3
// dimension's pipeline is built from the pipeline over the dimensions table (CACCE) and keeps only the rows
// whose dimension type code equals the dimension's code (a filter on its first step).
using System.Linq;
using Pelvazo.DataSource.SageX3.Api;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// One shared instance for the container; it holds only injected dependencies, so calls share
    /// no state.
    /// </summary>
    [Autofac.AttributeExtensions.SingleInstance(As = new[] { typeof(ISageX3FinancialDimensionPipelineResolver) })]
    public class SageX3FinancialDimensionPipelineResolver : ISageX3FinancialDimensionPipelineResolver
    {
        private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;
        private readonly IPipelineColumnSearch _pipelineColumnSearch;
        private readonly ISourcePipelineProvider _sourcePipelineProvider;
        private readonly ISageX3ConfigurableSourceColumnNameGenerator _columnNameGenerator;
        private readonly ISageX3DataSourceSchema _sageX3Schema;

        public SageX3FinancialDimensionPipelineResolver(
            IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge,
            IPipelineColumnSearch pipelineColumnSearch,
            ISourcePipelineProvider sourcePipelineProvider,
            ISageX3ConfigurableSourceColumnNameGenerator columnNameGenerator,
            ISageX3DataSourceSchema sageX3Schema)
        {
            _pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
            _pipelineColumnSearch = pipelineColumnSearch;
            _sourcePipelineProvider = sourcePipelineProvider;
            _columnNameGenerator = columnNameGenerator;
            _sageX3Schema = sageX3Schema;
        }

        public bool IsPipelineCreated(IReadOnlyModel model, IConfiguredDataSource dataSource, SageX3Dimension dimension)
            => FindPipeline(model, dataSource, dimension) != null;

        // Scans every pipeline in model order and returns the first match, or null.
        // IsPipelineCreated only checks for that null.
        public IPipeline FindPipeline(IReadOnlyModel model, IConfiguredDataSource dataSource, SageX3Dimension dimension)
            => model.AllPipelines.FirstOrDefault(p => IsFromDimensionTable(model, p, dataSource, dimension));

        public bool IsFromDimensionTable(IReadOnlyModel model, IPipeline pipeline, IConfiguredDataSource dataSource, SageX3Dimension dimension)
        {
            if (pipeline == null)
            {
                return false;
            }

            // The table check is made on the source pipeline behind the loader, not on the
            // pipeline itself; if there is no source pipeline, there is no match.
            var sourcePipeline = _sourcePipelineProvider.GetSourcePipeline(pipeline.Loader);

            // The source must be the virtual table id built from the schema's dimensions table
            // name, for this same data source.
            if (sourcePipeline == null
                || !_pipelineCreatedFromTableJudge.IsCreatedFrom(sourcePipeline, SageX3VirtualTableIdCreator.Create(_sageX3Schema.Dimensions.TableName), dataSource))
            {
                return false;
            }

            // The type code column is looked up by the source column name the generator gives for
            // this data source. A pipeline without that column cannot match.
            var typeCodeColumn = _pipelineColumnSearch.GetColumn(
                pipeline,
                (string)_columnNameGenerator.GetSourceColumnName(_sageX3Schema.Dimensions.Columns.DimensionTypeCode, dataSource));

            if (typeCodeColumn == null)
            {
                return false;
            }

            // Only clauses directly under the first step's root group count; a clause inside a
            // nested group is not seen. A pipeline with no steps makes First throw.
            return pipeline.Steps.First().FilterSettings.RootClauseGroup.Children.OfType<Clause>()
                .Any(clause => IsDimensionFilterClause(clause, typeCodeColumn.Id, dimension.Code.Value));
        }

        // A clause matches only if it filters the type code column with a plain, non-negated
        // equals against a literal equal to the code. For example, for code BU, TypeCode = 'BU'
        // matches, but TypeCode <> 'BU', NOT TypeCode = 'BU', or a column or parameter value do
        // not. A missing value expression gives null, which is not true.
        private static bool IsDimensionFilterClause(Clause clause, ColumnId typeCodeColumnId, string dimensionCode)
            => clause.Column?.ColumnId == typeCodeColumnId
               && clause.Operator == OperatorType.Equal
               && !clause.Not
               && clause.ValueExpression?.Match(
                   column => false,
                   literal => literal.Value == dimensionCode,
                   parameter => false) == true;
    }
}
