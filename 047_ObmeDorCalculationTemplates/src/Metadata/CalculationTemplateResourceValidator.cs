/*
 * Checks that calculation-template label and tooltip resources exist, throwing
 * CalculationTemplateMetadataException naming the missing key. Labels are looked up through the
 * injected text provider, while tooltips are read directly from the CalculationTemplateTooltips
 * resource manager.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace ObmeDor.CalculationTemplates.Metadata
{
    [SingleInstance(As = new []{typeof(ICalculationTemplateResourceValidator)})]
    public class CalculationTemplateResourceValidator : ICalculationTemplateResourceValidator
    {
        private readonly ICalculationTemplateTextProvider _textProvider;

        public CalculationTemplateResourceValidator(ICalculationTemplateTextProvider textProvider)
        {
            _textProvider = textProvider;
        }

        // The exception object is constructed on every call, even when the label exists.
        public void ThrowIfLabelMissing(string key) 
            => _textProvider.GetMaybe(key)
                .OrThrow(new CalculationTemplateMetadataException($"Missing label resource with key '{key}'"));

        // A tooltip needs two entries: for key "Rate", both "Rate_Title" and "Rate_Text" must
        // exist, and a missing title is reported before the text is checked.
        public void ThrowIfTooltipMissing(string key)
        {
            ThrowIfMissingTooltipResource(key + "_Title");
            ThrowIfMissingTooltipResource(key + "_Text");
        }

        private static void ThrowIfMissingTooltipResource(string key)
        {
            if (CalculationTemplateTooltips.ResourceManager.GetString(key) is null)
            {
                throw new CalculationTemplateMetadataException($"Missing tooltip resource with key '{key}'");
            }
        }
    }
}
