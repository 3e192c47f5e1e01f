/*
 * Creates org hierarchy foreign-key column providers. The services that every provider shares are
 * injected once into this factory and stored. Each call adds the data source and the
 * applied-dimensions provider for that call and passes them to a new
 * DynamicsAxOrgHierarchyFkColumnProvider.
 */
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public class DynamicsAxOrgHierarchyFkColumnProviderFactory : IDynamicsAxOrgHierarchyFkColumnProviderFactory
    {
        private readonly IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver;
        private readonly IPipelineColumnSearch pipelineColumnSearch;
        private readonly DynamicsAxOrgHierarchyFinancialDimensionCorrespondenceJudge correspondenceJudge;
        private readonly IPipelineCompanyColumnProviderFactory companyColumnProviderFactory;

        public DynamicsAxOrgHierarchyFkColumnProviderFactory(
            IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver,
            IPipelineColumnSearch pipelineColumnSearch,
            DynamicsAxOrgHierarchyFinancialDimensionCorrespondenceJudge correspondenceJudge,
            IPipelineCompanyColumnProviderFactory companyColumnProviderFactory)
        {
            this.financialDimensionPipelineResolver = financialDimensionPipelineResolver;
            this.pipelineColumnSearch = pipelineColumnSearch;
            this.correspondenceJudge = correspondenceJudge;
            this.companyColumnProviderFactory = companyColumnProviderFactory;
        }

        /// <summary>
        /// Generic over the dimension type, so one factory instance serves any kind of applied
        /// dimension. Each call returns a new provider bound to the given data source and dimension
        /// provider. The stored services are passed unchanged to every provider it creates.
        /// </summary>
        public IDynamicsAxOrgHierarchyFkColumnProvider Create<TDimension>(
            IConfiguredDataSource dataSource, 
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions)
            where TDimension : IDynamicsAxDimension
        {
            return new DynamicsAxOrgHierarchyFkColumnProvider<TDimension>(
                financialDimensionPipelineResolver, 
                selectedDimensions, 
                pipelineColumnSearch, 
                correspondenceJudge, 
                companyColumnProviderFactory,
                dataSource);
        }
    }
}
