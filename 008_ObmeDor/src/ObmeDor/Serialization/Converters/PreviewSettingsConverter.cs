/*
 * Converts preview settings to and from the serialization model, carrying only NumberOfRows; null
 * maps to null through ReferenceTypeConverter.
 */
namespace ObmeDor.Serialization.Converters;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.SerializationModel;

[SingleInstance(As = new[] { typeof(IPreviewSettingsConverter) })]
public class PreviewSettingsConverter : ReferenceTypeConverter<PreviewSettings, SPreviewSettings>,
                                        IPreviewSettingsConverter
{
    protected override SPreviewSettings ToSerializationModelWhenNotNull(PreviewSettings domainModel) =>
        new()
        {
            NumberOfRows = domainModel.NumberOfRows
        };

    // No range check is made here; the serialized row count goes straight into the constructor.
    protected override PreviewSettings ToDomainModelWhenNotNull(SPreviewSettings serializationModel) =>
        new(serializationModel.NumberOfRows);
}
