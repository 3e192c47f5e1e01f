using System.Linq;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Parameters;

/// <summary>
/// A resolver for one data source's filters and queries (written from its callers: the query loader's previewer, data
/// provider and materialize job; no implementation was in the tree): the data source's parameters, then the model's, as
/// PipelineParametersProvider orders them; the first parameter of a name wins.
/// </summary>
public class DataSourceParameterResolverFactory : IDataSourceParameterResolverFactory
{
    private readonly IReadOnlyModel _model;

    public DataSourceParameterResolverFactory(IReadOnlyModel model)
    {
        _model = model;
    }

    public IParameterResolver Create(IConfiguredDataSource dataSource) =>
        new ParameterResolver(dataSource.Parameters.Concat(_model.Parameters).ToList());
}
