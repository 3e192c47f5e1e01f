/*
 * Chooses the parameter provider for the current request. It returns the model itself when the
 * request's view state points at the model resource. Otherwise it returns a data source hydrated
 * from the data source resource and the additional data sources.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Models;

public class SwitchingModelParameterProviderFactory
{
    private readonly IModel model;
    private readonly IModelResource modelResource;
    private readonly IDataSourceResourceProvider dataSourceResourceProvider;
    private readonly IDataSourceHydrater dataSourceHydrater;
    private readonly IRequestViewStateInfo requestViewStateInfo;
    private readonly IAdditionalDataSourcesProvider additionalDataSourcesProvider;

    public SwitchingModelParameterProviderFactory(IModel model,
        IModelResource modelResource,
        IDataSourceResourceProvider dataSourceResourceProvider,
        IDataSourceHydrater dataSourceHydrater,
        IRequestViewStateInfo requestViewStateInfo,
        IAdditionalDataSourcesProvider additionalDataSourcesProvider)
    {
        this.model = model;
        this.modelResource = modelResource;
        this.dataSourceResourceProvider = dataSourceResourceProvider;
        this.dataSourceHydrater = dataSourceHydrater;
        this.requestViewStateInfo = requestViewStateInfo;
        this.additionalDataSourcesProvider = additionalDataSourcesProvider;
    }

    /// <summary>
    /// Compares only the ids. A request whose ResourceId equals the model resource id gets the
    /// model, and any other id gets the hydrated data source.
    /// </summary>
    public IMutableParameterProvider CreateParameterProvider()
    {
        return requestViewStateInfo.ResourceId == modelResource.Id
            ? model
            : ConfiguredDataSource;
    }

    /// <summary>
    /// Calls Hydrate on every read, so each call to CreateParameterProvider that takes this branch
    /// hydrates again.
    /// </summary>
    private IMutableParameterProvider ConfiguredDataSource
    {
        get => dataSourceHydrater.Hydrate(dataSourceResourceProvider.DataSourceResource, additionalDataSourcesProvider);
    }
}
