/*
 * Streams data rows from a remote data source process and converts them from compressed batches.
 * GetEnumerable builds batch options from system settings, then asks the data source client for an
 * asynchronous sequence of batches, using a start, next-batch and finish callback. It then reads
 * two batches ahead and flattens each batch into rows through DeserializeBatchAndThrottle. Each
 * row is yielded only after a rate limit chosen by modeller switches allows it. The result is
 * exposed as a blocking enumerable, so callers consume the rows synchronously.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Async;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    ///     An enumerator for generating DataRows from a DataSourceProcess
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IDataSourceProxyDataEnumerator) })]
    public class DataSourceProxyDataEnumerator : IDataSourceProxyDataEnumerator
    {
        // All settings and collaborators come from the constructor and are only read afterwards,
        // so one instance can serve many GetEnumerable calls within its lifetime scope.
        private IDataSourceClient dataSourceClient;
        private ICompressedBatchOfRowsConverter compressedBatchConverter;
        private ILogger defaultLogger;
        private CompressionModeSetting compressionMode;
        private CompressionBatchSizeInRowsSetting batchSizeInRowsSetting;
        private CompressionBatchSizeInMegabytesSetting batchSizeInMegabytesSetting;
        private DataSourceConnectionTimeoutSetting dataSourceConnectionTimeoutSetting;
        private SourceReadRateLimitProvider sourceReadRateLimitProvider;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataSourceProxyDataEnumerator" /> class.
        /// </summary>
        /// <param name="dataSourceClient">The IDataSourcceClient (retry version)</param>
        /// <param name="compressedBatchConverter">The converter for batches of rows</param>
        /// <param name="injectedLogger">The injected logger</param>
        /// <param name="compressionMode">The System setting for Connection compression mode</param>
        /// <param name="batchSizeInRowsSetting">The System setting for Connection compression in rows</param>
        /// <param name="batchSizeInMegabytesSetting">The System setting for Connection compression in megabytes</param>
        /// <param name="dataSourceConnectionTimeoutSetting">The System setting for Connection timeout</param>
        /// <param name="sourceReadRateLimitProvider">A factory that provides rate limits for reading from source systems</param>
        public DataSourceProxyDataEnumerator(
            IDataSourceClient dataSourceClient,
            ICompressedBatchOfRowsConverter compressedBatchConverter,
            ILogger injectedLogger,
            CompressionModeSetting compressionMode,
            CompressionBatchSizeInRowsSetting batchSizeInRowsSetting,
            CompressionBatchSizeInMegabytesSetting batchSizeInMegabytesSetting,
            DataSourceConnectionTimeoutSetting dataSourceConnectionTimeoutSetting,
            SourceReadRateLimitProvider sourceReadRateLimitProvider)
        {
            this.dataSourceClient = dataSourceClient;
            this.compressedBatchConverter = compressedBatchConverter;
            defaultLogger = injectedLogger;
            this.compressionMode = compressionMode;
            this.batchSizeInRowsSetting = batchSizeInRowsSetting;
            this.batchSizeInMegabytesSetting = batchSizeInMegabytesSetting;
            this.dataSourceConnectionTimeoutSetting = dataSourceConnectionTimeoutSetting;
            this.sourceReadRateLimitProvider = sourceReadRateLimitProvider;
        }

        /// <summary>
        ///     Gets an enumerable for the DataSourceProcess, particularly converting batches from the serialization model
        /// </summary>
        public IEnumerable<IDataRow> GetEnumerable<TProxy>(
            IDataSourceProxyConnectionInfo dataSource,
            ILogger logger,
            Func<TProxy, CancellationTokenId, BatchOptions, CancellationToken, Task<EnumerableRequestId>> start,
            Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<CompressedBatchOfRows>> moveNext,
            Func<TProxy, EnumerableRequestId, CancellationToken, Task> finish,
            CancellationToken cancellationToken)
            where TProxy : class
        {
            // The megabyte setting is converted to bytes, so a value of 8 gives 8 * 1024 * 1024 =
            // 8388608 BatchSizeInBytes.
            var batchOptions = new BatchOptions
            {
                CompressionType = compressionMode.Value,
                BatchSizeInRows = batchSizeInRowsSetting.Value,
                BatchSizeInBytes = batchSizeInMegabytesSetting.Value * 1024 * 1024,
                ReadAhead = 2,
            };

            // Logs only the row batch size; the byte limit is not part of this message.
            defaultLogger.Debug("Using compression type: {compressionType} and batch size: {batchSize} and read ahead: {readAhead}", batchOptions.CompressionType.ToString(), batchOptions.BatchSizeInRows, batchOptions.ReadAhead);

            // The start callback is closed over batchOptions so every request uses the same
            // options. The timeout setting is cast to whole seconds. Batches are flattened into
            // rows lazily, and enumeration is cancelled through cancellationToken once the
            // sequence becomes blocking.
            return dataSourceClient
                .GetEnumerable<CompressedBatchOfRows, TProxy>(
                    dataSource,
                    (p, cId, ct) => start(p, cId, batchOptions, ct),
                    (p, rId, batchNumber, ct) => MoveNextBatch<TProxy>(p, rId, batchNumber, moveNext, logger, ct),
                    finish,
                    TimeSpan.FromSeconds((int)dataSourceConnectionTimeoutSetting),
                    logger)
                .ReadAhead(2)
                .SelectMany(b => DeserializeBatchAndThrottle(b, logger))
                .ToBlockingEnumerable(cancellationToken);
        }

        // Adapts the caller's moveNext, which returns a single batch, to the client's contract,
        // which expects a sequence of batches per step.
        private static async Task<IEnumerable<CompressedBatchOfRows>> MoveNextBatch<TProxy>(
            TProxy p,
            EnumerableRequestId rId,
            int batchNumber,
            Func<TProxy, EnumerableRequestId, int, CancellationToken, Task<CompressedBatchOfRows>> moveNext,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            try
            {
                var compressedBatch = await moveNext(p, rId, batchNumber, cancellationToken).ConfigureAwait(false);

                // A batch flagged IsEnd gives an empty sequence, so the end marker is never
                // deserialized as rows.
                return compressedBatch.ToEnumerable().TakeWhile(b => !b.IsEnd);
            }
            catch (Exception e)
            {
                // The failure is logged with the caller's logger and then rethrown with its
                // original stack.
                logger.Warning(e, "An unexpected exception occurred while creating batch with diagnostics");
                throw;
            }
        }

        // Deserializes one batch and yields its rows one at a time, waiting on a rate limit before
        // each row.
        private async IAsyncEnumerable<DataRow> DeserializeBatchAndThrottle(CompressedBatchOfRows batch, ILogger logger, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // deserializedRows is used both for the log count and for the per-row average size
            // below.
            var deserializedRows = compressedBatchConverter.FromSerializationModel(batch);

            logger
                .ForContext("BatchSize", batch.Diagnostics.BatchSizeBeforeCompression)
                .ForContext("BatchRowCount", deserializedRows.Count)
                .Verbose("Deserialized compressed batch of rows");

            ISourceReadRateLimit rateLimit;

            // No limiting happens unless the resource-units switch is on. If it is on, the
            // row-size switch decides between a size-based limit and a count-based limit.
            if (!ModellerSwitch.ResourceUnitsSourceReadRateLimiting.Enabled)
            {
                rateLimit = new NoRateLimit();
            }
            else if (ModellerSwitch.RowSizeRateLimiting.Enabled)
            {
                // The limit is keyed on average uncompressed row size, for example 1000000 bytes
                // over 500 rows gives 2000.
                rateLimit = sourceReadRateLimitProvider.GetRowSizeRateLimit(batch.Diagnostics.BatchSizeBeforeCompression / deserializedRows.Count);
            }
            else
            {
                rateLimit = sourceReadRateLimitProvider.GetRowCountRateLimit();
            }

            foreach (var row in deserializedRows)
            {
                // Waiting before each yield paces consumers row by row instead of per batch.
                await rateLimit.Limit(cancellationToken).ConfigureAwait(false);

                yield return new DataRow(row);
            }
        }
    }
}
