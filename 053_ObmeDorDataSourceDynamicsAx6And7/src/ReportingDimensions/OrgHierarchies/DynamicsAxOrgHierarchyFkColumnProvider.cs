/*
 * Finds the column of a given pipeline that acts as the foreign key to one organization hierarchy.
 * Legal-entity hierarchies take the pipeline's company column. Any other hierarchy is matched to
 * the applied financial dimensions that the correspondence judge accepts. The result is then the
 * first column of the pipeline that a cube relationship maps onto the "VALUE" column of that
 * dimension's own pipeline. Dimensions are checked in ascending code order and lazily, so later
 * ones are never looked up once a column is found. The result is null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public class DynamicsAxOrgHierarchyFkColumnProvider<TDimension> : IDynamicsAxOrgHierarchyFkColumnProvider
        where TDimension : IDynamicsAxDimension
    {
        private readonly IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver;
        private readonly IDynamicsAxAppliedDimensionsProvider<TDimension> financialDimensions;
        private readonly IPipelineColumnSearch pipelineColumnSearch;
        private readonly DynamicsAxOrgHierarchyFinancialDimensionCorrespondenceJudge correspondenceJudge;
        private readonly IPipelineCompanyColumnProviderFactory companyColumnProviderFactory;
        private readonly IConfiguredDataSource dataSource;

        public DynamicsAxOrgHierarchyFkColumnProvider(
            IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver,
            IDynamicsAxAppliedDimensionsProvider<TDimension> financialDimensions,
            IPipelineColumnSearch pipelineColumnSearch,
            DynamicsAxOrgHierarchyFinancialDimensionCorrespondenceJudge correspondenceJudge, 
            IPipelineCompanyColumnProviderFactory companyColumnProviderFactory,
            IConfiguredDataSource dataSource)
        {
            this.financialDimensionPipelineResolver = financialDimensionPipelineResolver;
            this.financialDimensions = financialDimensions;
            this.pipelineColumnSearch = pipelineColumnSearch;
            this.correspondenceJudge = correspondenceJudge;
            this.companyColumnProviderFactory = companyColumnProviderFactory;
            this.dataSource = dataSource;
        }

        /// <summary>
        /// Returns the company column directly for legal entities; otherwise it awaits the applied
        /// dimensions and searches them, returning null if no dimension yields a mapped column.
        /// </summary>
        public async Task<IColumn> GetFkColumn(IPipeline pipeline, DynamicsAxOrgHierarchy orgHierarchy, CancellationToken cancellationToken)
        {
            if(orgHierarchy.OrganizationType == OrganizationType.LegalEntity)
            {
                return companyColumnProviderFactory.Create(pipeline, dataSource).GetCompanyColumn();
            }

            var dimensions = await financialDimensions.GetSelectedDimensions(dataSource, cancellationToken).ConfigureAwait(false);

            var pipelineSchema = pipeline.Schema;

            // The ordering decides the winner when several dimensions correspond: with
            // corresponding codes 3 and 1, every column mapped through code 1 comes before any
            // through code 3, and FirstOrDefault stops the lazy iterator at the first one.
            return dimensions
                .OrderBy(d => d.Code)
                .Where(d => correspondenceJudge.IsCorresponding(d, orgHierarchy))
                .SelectMany(d => ColumnsMappedToFinancialDimensionValue(pipeline, pipelineSchema, d))
                .FirstOrDefault();
        }

        /// <summary>
        /// Iterator yielding the pipeline's columns that reference the dimension pipeline's "VALUE"
        /// column; it yields nothing when the dimension has no pipeline in this data source or that
        /// pipeline has no "VALUE" column.
        /// </summary>
        private IEnumerable<IColumn> ColumnsMappedToFinancialDimensionValue(
            IPipeline pipeline, 
            IPipelineTableSchema pipelineSchema, 
            TDimension dimension)
        {
            var dimensionPipeline = financialDimensionPipelineResolver.FindPipeline(dataSource, dimension);
            if (dimensionPipeline == null)
                yield break;

            var dimensionValueColumn = pipelineColumnSearch.GetColumn(
                dimensionPipeline, 
                "VALUE");

            if (dimensionValueColumn == null)
                yield break;

            // The null-conditional keeps relationships whose primary key cannot be resolved from
            // matching; only mappings whose primary-key column is the VALUE column count, and
            // their foreign-key side is resolved against the schema read once by the caller.
            var mappedColumns = pipeline.CubeRelationships
                .Where(r => r.ResolvePrimaryKey()?.Id == dimensionPipeline.Id)
                .SelectMany(r => r.Mappings)
                .Where(m => m.PrimaryKey.ColumnId == dimensionValueColumn.Id)
                .Select(m => m.ForeignKey.Resolve(pipelineSchema));

            foreach (var mappedColumn in mappedColumns)
            {
                yield return mappedColumn;
            }
        }
    }
}
