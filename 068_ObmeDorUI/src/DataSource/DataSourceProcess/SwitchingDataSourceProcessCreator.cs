/*
 * Starts a data source process either through a data gateway or on the local machine, depending on
 * whether the connection info carries a gateway id. The two concrete creators are injected in the
 * constructor and kept as the class's only state; StartProcess picks one per call and returns its
 * disposable handle unchanged. Both paths get the same realm id, data source, processor
 * architecture, process id, UI culture and cancellation token, and the gateway path also gets the
 * gateway id.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

/// <summary>
/// Registered as a single instance exposed under IDataSourceProcessCreator, so every resolver of
/// that interface shares this one switcher.
/// </summary>
[SingleInstance(As = new[] { typeof(IDataSourceProcessCreator) })]
public sealed class SwitchingDataSourceProcessCreator : IDataSourceProcessCreator
{
    public SwitchingDataSourceProcessCreator(DataGatewayDataSourceProcessCreator dataGatewayDataSourceProcessCreator,
                                             LocalDataSourceProcessCreator       localDataSourceProcessCreator)
    {
        dataGatewayCreator = dataGatewayDataSourceProcessCreator;
        localCreator = localDataSourceProcessCreator;
    }

    // The returned IAsyncDisposable comes straight from whichever creator was chosen, so disposing
    // it ends that process.
    public async Task<IAsyncDisposable> StartProcess(IDataSourceProcessConnectionInfo connectionInfo,
                                                     CultureInfo                      processUICulture,
                                                     Guid                             dataSourceRealmId,
                                                     Guid                             dataSourceProcessId,
                                                     CancellationToken                cancellationToken)
    {
        // Select maps the gateway id d, when present, to a gateway start, and Or supplies the
        // local start used when there is none. The resulting task is then awaited, and
        // ConfigureAwait(false) on each await keeps the continuations off any captured context.
        return await connectionInfo.DataGatewayId
                                   .Select(async d => await dataGatewayCreator.StartProcess(dataSourceRealmId,
                                                                                            connectionInfo.DataSource,
                                                                                            connectionInfo.ProcessorArchitecture,
                                                                                            d,
                                                                                            dataSourceProcessId,
                                                                                            processUICulture,
                                                                                            cancellationToken)
                                                                              .ConfigureAwait(false)).Or(async () => await localCreator.StartProcess(dataSourceRealmId,
                                                                                                                                                     connectionInfo.DataSource,
                                                                                                                                                     connectionInfo.ProcessorArchitecture,
                                                                                                                                                     dataSourceProcessId,
                                                                                                                                                     processUICulture,
                                                                                                                                                     cancellationToken)
                                                                                                                                 .ConfigureAwait(false))
                                   .ConfigureAwait(false);
    }

    // Used only when the connection info has no gateway id.
    private readonly LocalDataSourceProcessCreator       localCreator;
    // Used only when the connection info has a gateway id, which it receives as an extra argument.
    private readonly DataGatewayDataSourceProcessCreator dataGatewayCreator;
}
