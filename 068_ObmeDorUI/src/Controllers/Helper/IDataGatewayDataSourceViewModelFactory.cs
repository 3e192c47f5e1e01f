/*
 * Builds a gateway data source view model from resource properties.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.Helper {
    public interface IDataGatewayDataSourceViewModelFactory {
        GatewayDataSourceViewModel Create(ResourceProperties resourceProperties);
    }
}
