/*
 * Adapts the shared AX6/AX7 new-selected-columns updater to AX7 dimensions. It names the
 * dimension's value column as the lookup column and turns off pipeline exclusion; all other
 * behaviour comes from the base class. The constructor only forwards its dependencies.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsAx7FinancialDimensionsFkNewSelectedColumnsUpdater :
        DynamicsAx6And7FinancialDimensionsFkNewSelectedColumnsUpdater<DynamicsAx7Dimension>
    {
        public DynamicsAx7FinancialDimensionsFkNewSelectedColumnsUpdater(
            ILookupSettingsFactory lookupSettingsFactory,
            IRelationshipImporter relationshipImporter,
            IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver,
            IPipelineColumnSearch pipelineColumnSearch,
            IDynamicsAxCompanyMappingProviderFactory companyMappingProviderFactory,
            IAddLookupUpdater addLookupUpdater,
            IPipelineReferenceStateFactory pipelineReferenceStateFactory,
            IModelPipelineSearch modelPipelineSearch)

            : base(
                lookupSettingsFactory,
                relationshipImporter,
                financialDimensionPipelineResolver,
                pipelineColumnSearch,
                addLookupUpdater,
                pipelineReferenceStateFactory,
                modelPipelineSearch,
                companyMappingProviderFactory)
        {
        }

        /// <summary>
        /// This is the same ValueColumnName that the initializer ensures is selected in the
        /// value-combination and value-set pipelines.
        /// </summary>
        protected override string DimensionLookupColumnName(DynamicsAx7Dimension dimension)
        {
            return dimension.ValueColumnName;
        }

        /// <summary>
        /// Because this returns false unconditionally, no pipeline is ever excluded by this
        /// override.
        /// </summary>
        protected override bool ShouldExcludePipeline(IPipeline pipeline, IConfiguredDataSource dataSource)
        {
            //ZPE-35078 don't link dimension pipelines based on their display names because they can correspond to any kind of
            //dimension and it's very easy to encounter a false positive
            return false;
        }
    }
}
