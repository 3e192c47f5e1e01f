/*
 * Lists compression modes numbered by order, from None as 0 to Lz4OptimalTransposed as 8, where
 * each compressing mode is paired with a Transposed variant.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.ExportedHistoryTables.Serialization
{
    public enum SCompressionMode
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
