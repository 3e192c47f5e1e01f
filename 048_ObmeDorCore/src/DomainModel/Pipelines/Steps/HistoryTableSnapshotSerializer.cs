/*
 * Writes a history table snapshot as a zip archive and reads it back. The archive holds a JSON
 * metadata entry plus data entries, each carrying one batch of rows compressed by the rows
 * compressor. The zip itself stores entries uncompressed, so all data compression comes from the
 * compressor. Deserialize takes the mode from the metadata, so callers of Serialize must pass
 * metadata whose mode matches compressionMode.
 */
using Autofac.AttributeExtensions;
using System.IO;
using System.Text;
using System.Threading;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization;
using ObmeDor.Core.Relational;
using Ionic.Zip;
using Ionic.Zlib;
using CollectionExtensions = Pelvazo.Collections.CollectionExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// Serializes and deserializes a history table to a Zip archive.
    /// </summary>
    [SingleInstance]
    public class HistoryTableSnapshotSerializer(
        HistoryTableSnapshotRowsCompressor historySnapshotRowsCompressor)
    {
        private const string MetadataFilename = "metadata.json";

        /// <summary>
        /// Serialize history table data.
        /// </summary>
        public void Serialize(
            SHistoryTableSnapshotMetadata snapshotMetadata,
            IDataTable snapshotData, 
            HistorySnapshotCompressionMode compressionMode,
            uint compressionBatchSize,
            Stream outputStream,
            CancellationToken cancellationToken)
        {
            // leaveOpen is true, so disposing the zip completes the archive but leaves the
            // caller's stream open.
            using var zip = new ZipOutputStream(outputStream, true)
            {
                CompressionLevel = CompressionLevel.None
            };
            // The metadata is stored in cleartext.
            zip.PutNextEntry(MetadataFilename);
            var metadataEntry = WriteString(snapshotMetadata.PelvazoToCleanJson());
            zip.Write(metadataEntry, 0, metadataEntry.Length);
            // The data itself is compressed. The data is stored in these entries:
            // data_#.bin
            // where # is the batch number.
            snapshotData.Rows.Select(r => r.Values)
                .Split((int)compressionBatchSize)
                .ForEach((batchRows, batchNumber) =>
                {
                    // Checked before each batch is compressed; throwing here still leaves the
                    // using block, which disposes the zip.
                    cancellationToken.ThrowIfCancellationRequested();
                    var compressedRows = historySnapshotRowsCompressor
                        .WriteCompressedRows(batchRows, compressionMode);
                    zip.PutNextEntry(DataFilename(batchNumber));
                    zip.Write(compressedRows, 0, compressedRows.Length);
                });
        }

        /// <summary>
        /// Batch numbers are plain decimal without padding; batch 12 gives data_12.bin.
        /// </summary>
        private static string DataFilename(int batchNumber) => $"data_{batchNumber:D}.bin";

        /// <summary>
        /// Deserialize a history table.
        /// </summary>
        public (SHistoryTableSnapshotMetadata snapshotMetadata, IEnumerable<IReadOnlyList<object>> snapshotData) Deserialize(
            ZipFile zip)
        {
            var metadata = ReadString(zip[MetadataFilename])
                .PelvazoFromCleanJson<SHistoryTableSnapshotMetadata>();
            // The serialized mode is converted into the domain enum, and this single mode decodes
            // every data entry.
            var compressionMode =
                Pelvazo.Collections.EnumExtensions.ConvertByText<SCompressionMode, HistorySnapshotCompressionMode>(
                    metadata.CompressionMode);
            // Any entry named with the data_ prefix counts as a row batch; extraction is deferred
            // until enumeration, when the zip must still be open.
            var data = zip.Entries.Where(e => e.FileName.StartsWith("data_"))
                .SelectMany(e => ReadCompressedRows(e, compressionMode));
            return (metadata, data);
        }

        private static byte[] WriteString(string data) => Encoding.UTF8.GetBytes(data);

        private static string ReadString(ZipEntry metadataEntry)
        {
            var bytes = ReadBytes(metadataEntry);
            return Encoding.UTF8.GetString(bytes);
        }

        private IReadOnlyList<IReadOnlyList<object>> ReadCompressedRows(
            ZipEntry dataEntry, HistorySnapshotCompressionMode compressionMode)
        {
            var bytes = ReadBytes(dataEntry);
            return historySnapshotRowsCompressor.ReadCompressedRows(bytes, compressionMode);
        }

        /// <summary>
        /// Each entry is buffered fully in memory before its bytes are decoded.
        /// </summary>
        private static byte[] ReadBytes(ZipEntry dataEntry)
        {
            using MemoryStream stream = new();
            dataEntry.Extract(stream);
            return stream.ToArray();
        }
    }
}
