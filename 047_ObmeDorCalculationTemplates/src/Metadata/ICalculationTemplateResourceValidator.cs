namespace ObmeDor.CalculationTemplates.Metadata
{
    /// <summary>
    /// Checks that the text resources a template's metadata names exist; throws
    /// <see cref="CalculationTemplateMetadataException"/> when one is missing.
    /// </summary>
    public interface ICalculationTemplateResourceValidator
    {
        void ThrowIfLabelMissing(string key);

        void ThrowIfTooltipMissing(string key);
    }
}
