using ObmeDor.CalculationTemplates.Metadata;

namespace ObmeDor.CalculationTemplates;

/// <summary>
/// Reads the metadata of one template from its embedded JSON.
/// </summary>
public interface ICalculationTemplateMetadataProvider
{
    ICalculationTemplateMetadataModel Get(CalculationTemplateId id);
}
