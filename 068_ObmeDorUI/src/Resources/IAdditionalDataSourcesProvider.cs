/*
 * Lists additional data source resources under a parent data source id.
 */
using System.Collections.Generic;

namespace ObmeDor.UI.Resources;

public interface IAdditionalDataSourcesProvider
{
    IEnumerable<IDataSourceResource> GetAllAdditionalDataSources(Guid parentDataSourceResourceId);
}
