using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Parameters;

/// <summary>
/// The parameters a pipeline sees (written from its callers; no implementation was in the tree): those of the data
/// source its loader reads (its settings' system parameters, its source time zone, its user parameters), then the
/// model's (the model time zone, the model's user parameters). ParameterResolver takes the first of a name, so a
/// data source's parameter stands before a model parameter of the same name. Loaders that read no data source see the
/// model's only.
/// </summary>
public class PipelineParametersProvider : IPipelineParametersProvider
{
    private readonly IReadOnlyModel _model;

    public PipelineParametersProvider(IReadOnlyModel model)
    {
        _model = model;
    }

    public IReadOnlyList<IParameter> ParametersFor(IPipeline pipeline)
    {
        var dataSourceParameters = pipeline.Loader is IFromDataSourceLoader { DataSource: { IsValid: true } dataSource }
            ? dataSource.Resolve().Parameters
            : (IEnumerable<IParameter>)new IParameter[0];
        return dataSourceParameters.Concat(_model.Parameters).ToList();
    }
}
