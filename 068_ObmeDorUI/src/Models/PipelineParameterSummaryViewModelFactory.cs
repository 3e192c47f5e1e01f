/*
 * Builds parameter summary view models for a pipeline. When the pipeline's loader resolves to a
 * data-source loader, the data source's parameters are merged with the model's. Otherwise only the
 * model's parameters are shown.
 */
namespace ObmeDor.UI.Models;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Core.DomainModel;
using Core.DomainModel.Parameters;
using Core.DomainModel.Pipelines;
using Core.DomainModel.Pipelines.Loaders;
using Pelvazo.Collections;
using Pelvazo.Utilities;

[SuppressMessage("ReSharper", "UnusedType.Global", Justification = "Injected by Unity")]
public class PipelineParameterSummaryViewModelFactory : IPipelineParameterSummaryViewModelFactory
{
    private readonly ISourceLoaderProvider sourceLoaderProvider;

    public PipelineParameterSummaryViewModelFactory(ISourceLoaderProvider sourceLoaderProvider)
    {
        this.sourceLoaderProvider = sourceLoaderProvider;
    }

    public IEnumerable<ParameterSummaryViewModel> CreateViewModel(IPipeline pipeline, IReadOnlyModel model) =>
        GetParameters(pipeline, model).Select(p => new ParameterSummaryViewModel(p));

    private IEnumerable<IParameter> GetParameters(IPipeline pipeline, IReadOnlyModel model)
    {
        // The data-source parameters are used when the resolved loader gives a non-null result.
        // When the lookup yields null, the model's parameters alone are used.
        var sqlParameters = sourceLoaderProvider.GetSourceLoader(pipeline.Loader)
            .Safe(l => GetParameters(l, model));
        return sqlParameters ?? model.Parameters;
    }

    private static IEnumerable<IParameter> GetParameters(IFromDataSourceLoader loader, IReadOnlyModel model)
    {
        // Matches parameters by their upper-invariant name, so names that differ only in case
        // count as one parameter. For example, Year from the data source and YEAR from the model
        // appear once. The data-source list comes first in the union.
        return loader.DataSource.Resolve().Parameters.UnionBy(model.Parameters, p => p.Name.Value.ToUpperInvariant());
    }
}
