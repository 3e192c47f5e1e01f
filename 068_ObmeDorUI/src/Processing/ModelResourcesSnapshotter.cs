/*
 * Builds a ModelResources snapshot from two parts: the model resource as injected, and each
 * pipeline, data source, role and process script that the sub-resource provider lists, fetched by
 * id for reading.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing;

public class ModelResourcesSnapshotter : IModelResourcesSnapshotter
{
    public ModelResourcesSnapshotter(IModelResource modelResource, ModelSubResourcePropertiesProvider subResourcePropertiesProvider, IUserResourceService resourceService)
    {
        this._modelResource = modelResource;
        this._subResourcePropertiesProvider = subResourcePropertiesProvider;
        this._resourceService = resourceService;
    }

    /// <summary>
    /// Each list is materialised with ToList, so all reads happen during this call, and later
    /// changes to the provider's lists do not alter the snapshot. The model resource is passed
    /// through, not reloaded. Lists keep the provider's order, with one entry per listed id.
    /// </summary>
    public ModelResources CreateSnapshot() => new ModelResources(ModelResource: this._modelResource, PipelineResources: this._subResourcePropertiesProvider.Pipelines.Select(selector: p => this._resourceService.GetForRead<PipelineResource>(resourceId: p.Id)).ToList(),
        DataSourceResources: this._subResourcePropertiesProvider.DataSources.Select(selector: p => this._resourceService.GetForRead<DataSourceResource>(resourceId: p.Id)).ToList(),
        ModelRoleResources: this._subResourcePropertiesProvider.Roles.Select(selector: p => this._resourceService.GetForRead<ModelRoleResource>(resourceId: p.Id)).ToList(), this._subResourcePropertiesProvider.ProcessScripts.Select(selector: p => this._resourceService.GetForRead<ProcessScriptResource>(resourceId: p.Id)).ToList());

    private IModelResource _modelResource;
    private ModelSubResourcePropertiesProvider _subResourcePropertiesProvider;
    private IUserResourceService _resourceService;
}
