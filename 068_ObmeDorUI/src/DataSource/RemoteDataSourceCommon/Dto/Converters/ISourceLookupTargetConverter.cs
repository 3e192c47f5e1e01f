/*
 * Converts a process API lookup target DTO into a domain ISourceLookupTarget.
 */
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceLookupTargetConverter
{
    ISourceLookupTarget FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.SourceLookupTarget lookupTarget);
}
