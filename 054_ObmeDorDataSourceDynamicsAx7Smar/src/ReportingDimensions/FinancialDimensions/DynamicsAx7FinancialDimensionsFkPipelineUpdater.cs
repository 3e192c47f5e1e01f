/*
 * Binds the shared foreign-key pipeline updater to AX7 dimensions, giving it the AX7
 * new-selected-columns updater as its inner updater, with no added behaviour.
 */
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsAx7FinancialDimensionsFkPipelineUpdater :
        DynamicsAx6And7FinancialDimensionsFkPipelineUpdater<DynamicsAx7Dimension>
    {
        public DynamicsAx7FinancialDimensionsFkPipelineUpdater(DynamicsAx7FinancialDimensionsFkNewSelectedColumnsUpdater innerUpdater)
            : base(innerUpdater)
        {
        }
    }
}
