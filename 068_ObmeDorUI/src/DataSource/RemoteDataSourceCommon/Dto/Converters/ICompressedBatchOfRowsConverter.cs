/*
 * Unpacks a compressed batch into rows of nullable values, with one inner list per row.
 */
using Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ICompressedBatchOfRowsConverter
{
    IReadOnlyList<IReadOnlyList<object?>> FromSerializationModel(CompressedBatchOfRows batch);
}
