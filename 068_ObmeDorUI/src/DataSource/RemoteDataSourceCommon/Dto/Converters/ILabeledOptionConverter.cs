/*
 * Converts a process API labeled option DTO into the domain LabeledOption.
 */
using ObmeDor.DataSource.Options;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ILabeledOptionConverter
{
    LabeledOption FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.LabeledOption labeledOption);
}
