/*
 * Asynchronously builds the sequence of gateway data source view models.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObmeDor.UI.Controllers.Helper {
    public interface IDataGatewayDataSourcesViewModelBuilder {
        Task<IEnumerable<GatewayDataSourceViewModel>> DataSources();
    }
}
