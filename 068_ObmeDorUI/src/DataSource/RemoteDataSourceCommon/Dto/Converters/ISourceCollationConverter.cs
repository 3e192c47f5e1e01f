/*
 * Converts a process API source collation DTO into the domain SourceCollation.
 */
using ObmeDor.DataSource.Collations;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceCollationConverter
{
    SourceCollation FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.Collations.SourceCollation serializationModel);
}
