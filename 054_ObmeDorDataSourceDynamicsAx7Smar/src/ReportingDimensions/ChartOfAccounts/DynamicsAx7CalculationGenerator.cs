/*
 * Supplies Pelvazo calculations for Dynamics AX 7 pipelines, and only for the chart of accounts
 * table. The one target listed matches the single table that GeneratePelvazoCalculations handles.
 * Pipelines on that table are handed to the shared chart of accounts generator together with the
 * AX 6 and 7 column set.
 */
using System.Collections.Generic;
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.ChartOfAccounts;
using ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.DataSource.DynamicsAx.Smart;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.ChartOfAccounts
{
    /// <summary>
    /// Registered once for the whole container and exposed only as IGeneratesPelvazoCalculations,
    /// so it is discovered alongside the generators of other packages and told apart by AppliesTo.
    /// </summary>
    [SingleInstance(As = [typeof(IGeneratesPelvazoCalculations)])]
    public class DynamicsAx7CalculationGenerator : IGeneratesPelvazoCalculations
    {
        private readonly DynamicsAxChartOfAccountsPelvazoCalculationsGenerator chartOfAccountsCalculationsGenerator;

        public DynamicsAx7CalculationGenerator(DynamicsAxChartOfAccountsPelvazoCalculationsGenerator chartOfAccountsPelvazoCalculationsGenerator)
        {
            chartOfAccountsCalculationsGenerator = chartOfAccountsPelvazoCalculationsGenerator;
        }

        public DataSourcePackageId AppliesTo => DynamicsAxPackages.DynamicsAx7PackageId;

        /// <summary>
        /// Yields exactly one table id, which must stay in step with the check in
        /// GeneratePelvazoCalculations.
        /// </summary>
        public IEnumerable<VirtualTableId> CalculationGenerationTargets
        {
            get
            {
                yield return DynamicsAxChartOfAccountsTable.TableId;
            }
        }

        public IEnumerable<ILoaderSumMember> GeneratePelvazoCalculations(IWarehouseCommandExecutor commandExecutor, IPipeline<IFromDataSourceTableLoader> pipeline, CancellationToken cancellationToken)
        {
            // The choice rests only on the loader's primary source table: a pipeline whose primary
            // table is anything else falls through to the empty result below.
            if (pipeline.Loader.PrimarySourceTable == DynamicsAxChartOfAccountsTable.TableId)
                return chartOfAccountsCalculationsGenerator.GeneratePelvazoCalculations(commandExecutor, pipeline.WarehouseTableId, pipeline.Schema, pipeline.Analytics, DynamicsAxChartOfAccountsTable.Ax6And7Columns, cancellationToken);

            // Returns an empty collection rather than null, so callers can enumerate the result
            // without checking it.
            return [];
        }
    }
}
