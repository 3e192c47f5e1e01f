/*
 * Maps a diagnostic key/value pair to and from its serialization model by passing Key and Value to
 * each type's constructor; null maps to null through the base class.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof(IDiagnosticsConverter) })]
public class DiagnosticConverter : ReferenceTypeConverter<Diagnostic, SDiagnostic>, IDiagnosticsConverter
{
    protected override SDiagnostic ToSerializationModelWhenNotNull(Diagnostic domainModel)
        => new(domainModel.Key, domainModel.Value);

    protected override Diagnostic ToDomainModelWhenNotNull(SDiagnostic serializationModel) =>
        new(serializationModel.Key, serializationModel.Value);
}
