/*
 * Looks up label text by key in the CalculationTemplateText resources, either as an optional value
 * or, through Get, failing with CalculationTemplateMetadataException when no string exists for the
 * key.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace ObmeDor.CalculationTemplates.Metadata
{
    [SingleInstance(As = new []{typeof(ICalculationTemplateTextProvider)})]
    public class CalculationTemplateTextProvider : ICalculationTemplateTextProvider
    {
        public string Get(string key)
            => GetMaybe(key)
                .Or(() => throw new CalculationTemplateMetadataException($"Missing label resource with key '{key}'"));

        public Maybe<string> GetMaybe(string key)
            => MaybeEx.Maybe(CalculationTemplateText.ResourceManager.GetString(key));
    }
}
