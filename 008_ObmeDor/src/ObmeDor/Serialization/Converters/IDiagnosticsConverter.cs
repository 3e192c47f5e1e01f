namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts Diagnostic to and from its serialization model SDiagnostic; implemented by <see cref="DiagnosticConverter"/>.
/// </summary>
public interface IDiagnosticsConverter : ISerializationConverter<Diagnostic, SDiagnostic>
{
}
