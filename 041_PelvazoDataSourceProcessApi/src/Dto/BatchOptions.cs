/*
 * Batching settings sent with PrepareGetData; unset values mean None compression and zero sizes.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class BatchOptions
    {
        public BatchCompressionType CompressionType { get; set; }
        public uint BatchSizeInRows { get; set; }
        /// <summary>
        /// Defaults to 52,428,800 bytes, which is 50 MiB.
        /// </summary>
        public uint BatchSizeInBytes { get; set; } = 50 * 1024 * 1024;
        public int ReadAhead { get; set; }
    }
}
