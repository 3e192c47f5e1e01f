/*
 * Lists nine compression modes: None, then four codecs that each have a Transposed variant.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public enum HistorySnapshotCompressionMode
    {
        None,
        Zip,
        ZipTransposed,
        Deflate,
        DeflateTransposed,
        Lz4,
        Lz4Transposed,
        Lz4Optimal,
        Lz4OptimalTransposed
    }
}
