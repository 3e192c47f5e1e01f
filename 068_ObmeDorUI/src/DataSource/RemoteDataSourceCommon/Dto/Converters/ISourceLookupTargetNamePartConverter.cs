/*
 * Converts a process API NamePart DTO into a domain lookup target name part.
 */
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceLookupTargetNamePartConverter
{
    ISourceLookupTargetNamePart FromSerializationModel(NamePart namePart);
}
