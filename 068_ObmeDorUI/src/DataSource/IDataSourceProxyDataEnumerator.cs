/*
 * Declares a generic enumeration of IDataRow values from a data source proxy of type TProxy,
 * driven by three callbacks. The start callback yields an EnumerableRequestId. The moveNext
 * callback uses that id and an int to fetch a CompressedBatchOfRows, and the finish callback
 * receives the id to end the request.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceProxyDataEnumerator
{
    IEnumerable<IDataRow> GetEnumerable<TProxy>(
        IDataSourceProxyConnectionInfo dataSource,
        ILogger logger,
        Func<TProxy, CancellationTokenId, BatchOptions, CancellationToken, Task<EnumerableRequestId>> start,
        Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<CompressedBatchOfRows>> moveNext,
        Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish,
        CancellationToken cancellationToken) where TProxy : class;
}
