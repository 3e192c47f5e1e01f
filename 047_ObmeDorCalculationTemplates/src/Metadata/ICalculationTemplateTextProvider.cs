using Pelvazo.Collections;

namespace ObmeDor.CalculationTemplates.Metadata
{
    /// <summary>
    /// Label texts of the calculation templates, by resource key.
    /// </summary>
    public interface ICalculationTemplateTextProvider
    {
        string Get(string key);

        Maybe<string> GetMaybe(string key);
    }
}
