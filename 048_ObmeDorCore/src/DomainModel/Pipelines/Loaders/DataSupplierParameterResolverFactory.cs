using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// A resolver for one data supplier of a table loader (written from its callers: the table loader's settings summaries,
/// preview definition and materialization; no implementation was in the tree): the parameters of the supplier's own data
/// source (an additional data source has its own settings), then the loader's primary data source's, then the model's;
/// the first parameter of a name wins.
/// </summary>
public class DataSupplierParameterResolverFactory : IDataSupplierParameterResolverFactory
{
    public IParameterResolver Create(IReadOnlyModel model, IFromDataSourceTableLoader loader, IVirtualDataSupplier dataSupplier) =>
        Create(model, loader.DataSource.Resolve(), dataSupplier);

    public IParameterResolver Create(IReadOnlyModel model, IConfiguredDataSource primaryDataSource, IVirtualDataSupplier dataSupplier) =>
        new ParameterResolver(dataSupplier.DataSource.Parameters.Concat(primaryDataSource.Parameters).Concat(model.Parameters).ToList());
}
