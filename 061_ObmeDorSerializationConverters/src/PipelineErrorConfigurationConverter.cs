/*
 * Converts a pipeline error configuration in either direction by building a new object whose only
 * set property is the error mode, translated by the injected error mode converter.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

[SingleInstance (As = new[] { typeof (IPipelineErrorConfigurationConverter) })]
public class PipelineErrorConfigurationConverter : ReferenceTypeConverter<PipelineErrorConfiguration, SPipelineErrorConfiguration>, IPipelineErrorConfigurationConverter {
    public PipelineErrorConfigurationConverter (IPipelineErrorModeConverter errorModeConverter) {
        _errorModeConverter = errorModeConverter;
    }

    private readonly IPipelineErrorModeConverter _errorModeConverter;

    // Both directions copy just ErrorMode, so any setting added to the configuration needs a line
    // in each initializer to survive a round trip.
    protected override SPipelineErrorConfiguration ToSerializationModelWhenNotNull (PipelineErrorConfiguration domainModel) {
        return new SPipelineErrorConfiguration {
            ErrorMode = _errorModeConverter.ToSerializationModel (domainModel.ErrorMode),
        };
    }

    protected override PipelineErrorConfiguration ToDomainModelWhenNotNull (SPipelineErrorConfiguration serializationModel) {
        return new PipelineErrorConfiguration {
            ErrorMode = _errorModeConverter.ToDomainModel (serializationModel.ErrorMode),
        };
    }
}
