/*
 * Builds the JSON object that stands in for a localizable string when a plain string value is
 * upgraded. The result carries explicit $type entries for SLocalizableString, its translation list
 * and the single STranslation. Those entries are what lets the deserializer recreate the concrete
 * types. The Differentiator is taken from the injected IGuidGenerator, so a fixed generator can be
 * supplied to get repeatable output.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders
{
    using Pelvazo.Serialization;

    public class StringToLocalizableStringUpgrader
    {
        private readonly IGuidGenerator guidGenerator;

        public StringToLocalizableStringUpgrader(IGuidGenerator guidGenerator)
        {
            this.guidGenerator = guidGenerator;
        }

        public JsonObject SLocalizableJsonFromValue(string value)
        {
            return new JsonObject
            {
                { "$type", "ObmeDor.SerializationModel.SLocalizableString, ObmeDor.SerializationModel" },
                { "Differentiator", this.guidGenerator.NewGuid().ToString() },
                {
                    "Translations",
                    new JsonObject
                    {
                        { "$type", "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.STranslation, ObmeDor.SerializationModel]], mscorlib" },
                        {
                            "$values",
                            new JsonArray()
                            {
                                new JsonObject
                                {
                                    { "$type", "ObmeDor.SerializationModel.STranslation, ObmeDor.SerializationModel" },
                                    { "Culture", "default" },
                                    { "Value", value ?? string.Empty },
                                },
                            }
                        },
                    }
                },
            };
        }
    }
}
