/*
 * Per-package calculation generator: each implementation names its package in AppliesTo and
 * exposes the virtual tables it targets. It generates loader sum members for a data-source
 * pipeline through a warehouse command executor. The generation method matches
 * IDataSourceCalculationGenerator's, which instead looks up targets by a package id argument.
 */
using Pelvazo.Attributes;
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
    [RegisterAllImplementations]
    public interface IGeneratesPelvazoCalculations
    {
        DataSourcePackageId AppliesTo { get; }
        IEnumerable<VirtualTableId> CalculationGenerationTargets { get; }

        IEnumerable<ILoaderSumMember> GeneratePelvazoCalculations(IWarehouseCommandExecutor commandExecutor,
                                                              IPipeline<IFromDataSourceTableLoader> pipeline,
                                                              CancellationToken cancellationToken);
    }
}
