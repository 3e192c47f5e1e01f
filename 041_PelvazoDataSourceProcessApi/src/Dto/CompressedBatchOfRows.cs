/*
 * One batch of rows as GetBatchOfRows returns it: compressed bytes tagged with the codec used, an
 * IsEnd flag, and timing and size diagnostics.
 */
using System;

namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class CompressedBatchOfRows
    {
        public BatchCompressionType CompressionType { get; set; }
        public byte[] CompressedData { get; set; }
        public bool IsEnd { get; set; }
        public CompressedBatchDiagnostics Diagnostics { get; set; }
    }

    public class CompressedBatchDiagnostics
    {
        /// <summary>
        /// CompressionTime and WarehouseFetchTime start at zero explicitly; TransposeTime gets the
        /// same zero as the TimeSpan default.
        /// </summary>
        public TimeSpan CompressionTime { get; set; } = TimeSpan.Zero;
        public long BatchSizeBeforeCompression { get; set; }
        public long BatchSizeAfterCompression { get; set; }
        public TimeSpan WarehouseFetchTime { get; set; } = TimeSpan.Zero;
        /// <summary>
        /// Start times that are never set keep DateTime.MinValue.
        /// </summary>
        public DateTime CompressionStartTime { get; set; }
        public DateTime WarehouseFetchStartTime { get; set; }
        public DateTime TransposeStartTime { get; set; }
        public TimeSpan TransposeTime { get; set; }
    }
}
