/*
 * Streams rows from a data source proxy as one synchronous sequence. Batch settings are sent with
 * the start request, and compressed batches are requested by batch number through the caller's
 * start, moveNext and finish delegates. Each batch is then decompressed into rows, and each row is
 * paced by a rate limit. GetEnumerable wires these stages together, MoveNextBatch turns the end
 * marker into an empty result, and DeserializeBatchAndThrottle expands one batch into throttled
 * rows. The caller's thread blocks while each row is awaited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Async;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.UI.DataSource
{
    public class DataSourceProxyDataEnumerator<TProxy> : IDataSourceProxyDataEnumerator<TProxy> where TProxy : class
    {
        private readonly IDataSourceClient<TProxy> _dataSourceClient;
        private readonly ICompressedBatchOfRowsConverter _compressedBatchConverter;
        private readonly ILogger _logger;
        private readonly CompressionModeSetting _compressionMode;
        private readonly CompressionBatchSizeInRowsSetting _batchSizeInRowsSetting;
        private readonly CompressionBatchSizeInMegabytesSetting _batchSizeInMegabytesSetting;
        private readonly DataSourceConnectionTimeoutSetting _dataSourceConnectionTimeoutSetting;
        private readonly SourceReadRateLimitProvider _sourceReadRateLimitProvider;

        public DataSourceProxyDataEnumerator(
            IDataSourceClient<TProxy> dataSourceClient, 
            ICompressedBatchOfRowsConverter compressedBatchConverter,
            ILogger injectedLogger,
            CompressionModeSetting compressionMode,
            CompressionBatchSizeInRowsSetting batchSizeInRowsSetting,
            CompressionBatchSizeInMegabytesSetting batchSizeInMegabytesSetting,
            DataSourceConnectionTimeoutSetting dataSourceConnectionTimeoutSetting,
            SourceReadRateLimitProvider sourceReadRateLimitProvider)
        {
            _dataSourceClient = dataSourceClient;
            _compressedBatchConverter = compressedBatchConverter;
            _logger = injectedLogger;
            _compressionMode = compressionMode;
            _batchSizeInRowsSetting = batchSizeInRowsSetting;
            _batchSizeInMegabytesSetting = batchSizeInMegabytesSetting;
            _dataSourceConnectionTimeoutSetting = dataSourceConnectionTimeoutSetting;
            _sourceReadRateLimitProvider = sourceReadRateLimitProvider;
        }

        public IEnumerable<IDataRow> GetEnumerable(
            IDataSourceProxyConnectionInfo dataSource,
            ILogger logger,
            Func<TProxy, CancellationTokenId, BatchOptions, CancellationToken, Task<EnumerableRequestId>> start,
            Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<CompressedBatchOfRows>> moveNext,
            Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish,
            CancellationToken cancellationToken)
        {
            // Settings are read on every call, so a changed value takes effect on the next
            // enumeration. Megabytes become bytes: a setting of 4 gives 4 * 1024 * 1024 =
            // 4,194,304.
            var batchOptions = new BatchOptions
            {
                CompressionType = _compressionMode.Value,
                BatchSizeInRows = _batchSizeInRowsSetting.Value,
                BatchSizeInBytes = _batchSizeInMegabytesSetting.Value * 1024 * 1024,
                ReadAhead = 2
            };

            _logger.Debug("Using compression type: {compressionType} and batch size: {batchSize} and read ahead: {readAhead}", batchOptions.CompressionType.ToString(), batchOptions.BatchSizeInRows, batchOptions.ReadAhead);

            var dataRows = _dataSourceClient
                .GetEnumerable(
                    dataSource,
                    logger,
                    (p, cId, ct) => start(p, cId, batchOptions, ct),
                    (p, rId, batchNumber, ct) => MoveNextBatch(p, rId, batchNumber, moveNext, logger, ct),
                    finish,
                    TimeSpan.FromSeconds(_dataSourceConnectionTimeoutSetting));

            // Uses the same depth of 2 as the ReadAhead value sent to the source in batchOptions.
            var dataRowsWithReadAhead = dataRows.ReadAhead(2);

            // Flattens each compressed batch into its rows, keeping batch order.
            var deserializedDataRows = dataRowsWithReadAhead.SelectMany(b => DeserializeBatchAndThrottle(b, logger));

            // Blocks the enumerating thread while each asynchronous row is produced, and passes
            // cancellationToken to the async enumeration.
            return deserializedDataRows.ToBlockingEnumerable(cancellationToken);
        }

        /// <summary>
        /// Wraps the single fetched batch in a sequence and drops it when IsEnd is set, so an end
        /// marker yields an empty sequence and is never deserialized. Failures are logged as
        /// warnings with the caller's logger and rethrown with a bare throw, which keeps the
        /// original stack trace.
        /// </summary>
        private static async Task<IEnumerable<CompressedBatchOfRows>> MoveNextBatch(TProxy p, EnumerableRequestId rId, int batchNumber, Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<CompressedBatchOfRows>> moveNext, ILogger logger, CancellationToken cancellationToken)
        {
            try
            {
                return (await moveNext(p, rId, batchNumber, cancellationToken).ConfigureAwait(false)).ToEnumerable().TakeWhile(b => !b.IsEnd);
            }
            catch (Exception exception)
            {
                logger.Warning(exception, "An unexpected exception occurred while creating batch with diagnostics");
                throw;
            }
        }

        /// <summary>
        /// The batch is not converted when this method is called; conversion and choosing the rate
        /// limit both happen when the returned sequence is first enumerated.
        /// </summary>
        private IAsyncEnumerable<DataRow> DeserializeBatchAndThrottle(
            CompressedBatchOfRows batch,
            ILogger logger)
        {
            // EnumeratorCancellation lets a token given to GetAsyncEnumerator reach this
            // parameter, even though the call below passes default.
            async IAsyncEnumerable<DataRow> DataRowsIterator([System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken = default)
            {
                var rows = _compressedBatchConverter.FromSerializationModel(batch);

                logger
                    .ForContext("BatchSize", batch.Diagnostics.BatchSizeBeforeCompression)
                    .ForContext("BatchRowCount", rows.Count)
                    .Verbose("Deserialized compressed batch of rows");

                // With both switches on, the limit is keyed to the average row size: a batch of
                // 1,000,000 bytes before compression holding 250 rows gives 4,000. With only the
                // first switch on, rows are limited by count. With the first switch off, rows are
                // not limited.
                ISourceReadRateLimit rateLimit = ModellerSwitch.ResourceUnitsSourceReadRateLimiting.Enabled
                    ? ModellerSwitch.RowSizeRateLimiting.Enabled
                        ? _sourceReadRateLimitProvider.GetRowSizeRateLimit(batch.Diagnostics.BatchSizeBeforeCompression / rows.Count)
                        : _sourceReadRateLimitProvider.GetRowCountRateLimit()
                    : new NoRateLimit();

                foreach (var row in rows)
                {
                    // The limit is awaited before every row, so any pause comes before that row is
                    // handed out.
                    await rateLimit.Limit(cancellationToken).ConfigureAwait(false);
                    yield return new DataRow(row);
                }
            }

            return DataRowsIterator(default);
        }
    }
}
