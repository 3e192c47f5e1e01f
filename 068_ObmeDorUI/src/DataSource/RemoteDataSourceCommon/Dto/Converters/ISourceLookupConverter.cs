/*
 * Converts a process API source lookup DTO into a domain SourceLookup.
 */
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceLookupConverter
{
    SourceLookup FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.SourceLookup sourceLookup);
}
