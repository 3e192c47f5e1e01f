using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using ObmeDor.Core.Source;
using Pelvazo.Wamp;

namespace ObmeDor.UI.DataSource.Proxy;

/// <summary>
/// The proxy factory creates the schema dependencies proxy with exception handling to ensure that any exception is also serialized.
/// </summary>
[SingleInstance(As = [typeof(IDataSourceSchemaDependenciesProxyFactory)])]
public class DataSourceSchemaDependenciesProxyFactory:IDataSourceSchemaDependenciesProxyFactory
{
    /// <summary>
    /// Passed through to every SchemaDependenciesProxy this factory creates, so all proxies share
    /// the one converter instance.
    /// </summary>
    private readonly IDataTypeConverter dataTypeConverter;

    public DataSourceSchemaDependenciesProxyFactory(IDataTypeConverter dataTypeConverter)
    {
        this.dataTypeConverter = dataTypeConverter;
    }

    /// <param name="hostProxyContext">The host proxy context.</param>
    /// <inheritdoc />
    public ISchemaDependenciesProxy CreateProxy(IDataSourceHostProxyContext hostProxyContext) =>
        new ExceptionHandlingSchemaDependenciesProxy(
            new SchemaDependenciesProxy(hostProxyContext, dataTypeConverter),
            new SerializingExceptionHandler());
}
