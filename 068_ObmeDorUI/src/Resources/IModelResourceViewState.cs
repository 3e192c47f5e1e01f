/*
 * View state for a model resource, with its data sources and its date pipeline resource.
 */
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Resources;

public interface IModelResourceViewState : IResourceViewState
{
    ModelResource Resource { get; }

    IReadOnlyList<DataSourceResource> DataSourceResources { get; }

    PipelineResource DatePipelineResource { get; }
}
