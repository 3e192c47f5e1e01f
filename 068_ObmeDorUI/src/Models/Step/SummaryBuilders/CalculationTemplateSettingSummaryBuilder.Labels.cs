using Pelvazo.Collections;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    public partial class CalculationTemplateSettingSummaryBuilder
    {
        /// <summary>
        /// The setting's label in the template's texts; none when its metadata has no label key.
        /// </summary>
        private Maybe<string> GetLabel(Maybe<string> labelKey)
        {
            return labelKey.Select(k => _templateTextProvider.Get(k));
        }
    }
}
