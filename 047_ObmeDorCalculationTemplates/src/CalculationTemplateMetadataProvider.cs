/*
 * Reads a template's metadata JSON from a resource embedded in this assembly and passes the text
 * to the deserializer to build the metadata model.
 */
using Autofac.AttributeExtensions;
using ObmeDor.CalculationTemplates.Metadata;
using Pelvazo.Reflection;

namespace ObmeDor.CalculationTemplates;

[SingleInstance(As = [typeof (ICalculationTemplateMetadataProvider)])]
internal class CalculationTemplateMetadataProvider(CalculationTemplateMetadataModelDeserializer metadataDeserializer) : ICalculationTemplateMetadataProvider
{
    public ICalculationTemplateMetadataModel Get(CalculationTemplateId id)
    {
        var metadataString = GetMetadataString(id);

        return metadataDeserializer.Deserialize(metadataString);
    }

    private string GetMetadataString(CalculationTemplateId id)
    {
        // The resource name is built from the id's string form, so an id that prints as X reads
        // ObmeDor.CalculationTemplates.Templates.X.json.
        return GetType().Assembly.GetEmbeddedResourceString($"ObmeDor.CalculationTemplates.Templates.{id}.json");
    }
}
