/*
 * Declares two-way conversion between the domain ISourceValue and the transfer SourceValue model.
 */
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource.Filter;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceValueConverter {
    SourceValue ToSerializationModel(ISourceValue sourceValue);

    ISourceValue FromSerializationModel(SourceValue sourceValueDto);
}
