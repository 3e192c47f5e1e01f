using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSourceProcess.Host.Api.Dto;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.Wamp;

namespace ObmeDor.UI.DataSource.Proxy;

/// <summary>
/// The exception handling schema dependencies proxy passes the request to the schema dependencies proxy and wraps the result in a serializing exception handler.
/// </summary>
public class ExceptionHandlingSchemaDependenciesProxy:ISchemaDependenciesProxy
{
    private readonly ISchemaDependenciesProxy proxy;
    /// <summary>
    /// Its SerializeExceptions call wraps the inner call, so failures of the inner proxy, such as
    /// NoTablesAndColumnsException, come back to the data source process as serialized exceptions.
    /// </summary>
    private readonly ISerializingExceptionHandler serializingExceptionHandler;

    public ExceptionHandlingSchemaDependenciesProxy(ISchemaDependenciesProxy proxy, ISerializingExceptionHandler serializingExceptionHandler)
    {
        this.proxy = proxy;
        this.serializingExceptionHandler = serializingExceptionHandler;
    }

    public async Task<IReadOnlyList<TableDependency>> GetTableDependencies(CancellationToken cancellationToken)
    {
        // Yielding first makes the rest run as a continuation, so even the synchronous work of the
        // inner proxy does not run on the caller's thread.
        await Task.Yield();
        return await serializingExceptionHandler.SerializeExceptions(proxy.GetTableDependencies, cancellationToken).ConfigureAwait(false);
    }
}
