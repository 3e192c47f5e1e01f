/*
 * Converts a list of process API column DTOs into a list of domain SourceColumn values.
 */
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceColumnsConverter
{
    IReadOnlyList<SourceColumn> FromSerializationModel(IReadOnlyList<global::Pelvazo.DataSourceProcess.Api.Dto.SourceColumn> columns);
}
