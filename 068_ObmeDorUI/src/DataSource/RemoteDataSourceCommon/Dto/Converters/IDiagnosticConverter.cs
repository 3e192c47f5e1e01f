/*
 * Converts a process API diagnostic DTO into the domain Diagnostic.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface IDiagnosticConverter
{
    Diagnostic FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.Diagnostic diagnostic);
}
