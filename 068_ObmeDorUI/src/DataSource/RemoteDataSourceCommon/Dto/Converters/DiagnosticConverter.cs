/*
 * Converts a process API diagnostic into the core Diagnostic by passing its Key and Value to the
 * constructor.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Dto;
using Diagnostic = ObmeDor.Core.Source.Diagnostic;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    [SingleInstance(As = new[] { typeof(IDiagnosticConverter)})]
    public class DiagnosticConverter : IDiagnosticConverter
    {
        public Diagnostic FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.Diagnostic diagnostic)
        {
            return new Diagnostic(diagnostic.Key, diagnostic.Value);
        }
    }
}
