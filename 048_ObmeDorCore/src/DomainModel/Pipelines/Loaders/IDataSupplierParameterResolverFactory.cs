/*
 * Creates a parameter resolver for a virtual data supplier within a model, keyed either by a table
 * loader or by a primary data source.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public interface IDataSupplierParameterResolverFactory
{
    IParameterResolver Create(IReadOnlyModel model, IFromDataSourceTableLoader loader, IVirtualDataSupplier dataSupplier);
    IParameterResolver Create(IReadOnlyModel model, IConfiguredDataSource primaryDataSource, IVirtualDataSupplier dataSupplier);
}
