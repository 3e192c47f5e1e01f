/*
 * Batch codecs; apart from None, each codec has a Transposed variant.
 */
namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public enum BatchCompressionType { None, Zip, ZipTransposed, Deflate, DeflateTransposed, Lz4, Lz4Transposed, Lz4Optimal, Lz4OptimalTransposed }
}
