/*
 * Collects the primary data suppliers for a set of pipelines. Only pipelines whose loader is a
 * data-source-table loader are kept. Those with an invalid data source or no primary source table
 * are dropped, and each remaining loader becomes a VirtualDataSupplier. Duplicates are removed at
 * the end, and one shared instance is registered for the interface.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.Relational;

[SingleInstance(As = [typeof(IPipelineDataSuppliersProvider)])]
internal class PipelineDataSuppliersProvider : IPipelineDataSuppliersProvider
{
    public IEnumerable<IVirtualDataSupplier> AllPrimaryDataSuppliers(IEnumerable<IPipeline> pipelines)
    {
        return pipelines
            .Select(p => TableLoaderRetriever(p.Loader))
            .Values()
            .Select(CreatePrimaryDataSupplier)
            .Values()
            .Distinct();
    }

    private static Maybe<IFromDataSourceTableLoader> TableLoaderRetriever(ILoader loader)
    {
        // Only the first Match case, the data-source-table loader, yields a value, and the other
        // five loader kinds give None.
        return loader.Match(
            dataSourceTableLoader => MaybeEx.Maybe(dataSourceTableLoader),
            _ => Maybe.None<IFromDataSourceTableLoader>(),
            _ => Maybe.None<IFromDataSourceTableLoader>(),
            _ => Maybe.None<IFromDataSourceTableLoader>(),
            _ => Maybe.None<IFromDataSourceTableLoader>(),
            _ => Maybe.None<IFromDataSourceTableLoader>());
    }

    private static Maybe<IVirtualDataSupplier> CreatePrimaryDataSupplier(IFromDataSourceTableLoader loader)
    {
        // Resolve is called only after the validity check, so an invalid data source never gets
        // resolved.
        if (!loader.DataSource.IsValid || loader.PrimarySourceTable == null)
        {
            return Maybe.None<IVirtualDataSupplier>();
        }

        return new VirtualDataSupplier(loader.DataSource.Resolve(), loader.PrimarySourceTable);
    }
}
