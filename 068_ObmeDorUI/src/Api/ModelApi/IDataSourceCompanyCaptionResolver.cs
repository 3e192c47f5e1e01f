/*
 * Asynchronously streams CompanyValue items for a set of company names within one model resource;
 * the cancellation token is optional.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Api.ModelApi {
    public interface IDataSourceCompanyCaptionResolver {
        IAsyncEnumerable<CompanyValue> ResolveCompanyNames(ISet<string> companyNames, IModelResource modelResource, CancellationToken cancellationToken = default);
    }
}
