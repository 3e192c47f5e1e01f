/*
 * Produces loader sum members for a pipeline that loads from a data source table.
 * CalculationGenerationTargets lists the virtual tables for a given package id.
 * GeneratePelvazoCalculations builds the members using a warehouse command executor.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Source;
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DataSources
{
    public interface IDataSourceCalculationGenerator
    {
        IEnumerable<VirtualTableId> CalculationGenerationTargets(DataSourcePackageId dataSourcePackageId);

        /// <summary>
        /// Same signature as IGeneratesPelvazoCalculations.GeneratePelvazoCalculations. Here,
        /// though, targets are requested by package id instead of being fixed per implementation.
        /// It is synchronous yet still takes a cancellation token.
        /// </summary>
        IEnumerable<ILoaderSumMember> GeneratePelvazoCalculations(IWarehouseCommandExecutor commandExecutor,
                                                              IPipeline<IFromDataSourceTableLoader> pipeline,
                                                              CancellationToken cancellationToken);
    }
}
