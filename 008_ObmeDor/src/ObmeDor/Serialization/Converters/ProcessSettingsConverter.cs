/*
 * Converts process settings to and from the serialization model, carrying the single
 * MaxParallelMaterializeSource value each way; null maps to null through ReferenceTypeConverter.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof(IProcessSettingsConverter) })]
public class ProcessSettingsConverter : ReferenceTypeConverter<ProcessSettings, SProcessSettings>,
                                        IProcessSettingsConverter
{
    protected override SProcessSettings ToSerializationModelWhenNotNull(ProcessSettings domainModel)
        => new()
        {
            MaxParallelMaterializeSource = domainModel.MaxParallelMaterializeSource
        };

    // The serialized limit reaches the constructor as it is, with no check or default applied
    // here.
    protected override ProcessSettings ToDomainModelWhenNotNull(SProcessSettings serializationModel) =>
        new(serializationModel.MaxParallelMaterializeSource);
}
