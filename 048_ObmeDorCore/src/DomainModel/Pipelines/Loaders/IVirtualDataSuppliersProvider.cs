/*
 * Lists a table loader's virtual data suppliers and separately returns the primary data source's
 * supplier, wrapped in Maybe so that it can be absent without returning null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public interface IVirtualDataSuppliersProvider
    {
        [NotNull]
        IEnumerable<IVirtualDataSupplier> GetVirtualDataSuppliers(IFromDataSourceTableLoader loader);

        [NotNull]
        Maybe<IVirtualDataSupplier> GetPrimaryDataSourceDataSupplier(IFromDataSourceTableLoader loader);
    }
}
