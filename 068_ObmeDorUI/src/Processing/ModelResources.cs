/*
 * An immutable bundle holding a model resource together with its pipeline, data source, role and
 * process script resources.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

public record ModelResources(IModelResource ModelResource, IReadOnlyList<PipelineResource> PipelineResources, IReadOnlyList<DataSourceResource> DataSourceResources,
    IReadOnlyList<ModelRoleResource> ModelRoleResources, IReadOnlyList<ProcessScriptResource> ProcessScriptResources);
