/*
 * Converts a LocalizableString to and from SLocalizableString, which holds a differentiator and a
 * list of culture and value pairs. Serializing writes each culture string as one STranslation.
 * Deserializing seeds the string from the default-culture entry and imports every other entry as a
 * translation.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(ILocalizableStringConverter) })]
    public class LocalizableStringConverter : ReferenceTypeConverter<LocalizableString, SLocalizableString>, ILocalizableStringConverter
    {
        protected override SLocalizableString ToSerializationModelWhenNotNull(
          LocalizableString domainModel)
        {
            return new SLocalizableString()
            {
                Differentiator = domainModel.Differentiator,
                Translations = domainModel.CultureStrings.Select(s => new STranslation()
                {
                    Value = s.Value,
                    Culture = s.Culture
                }).ToList()
            };
        }

        protected override LocalizableString ToDomainModelWhenNotNull(
          SLocalizableString serializationModel)
        {
            // Only the first entry whose Culture equals LocalizableString.DefaultCultureName is
            // used; if there is none, the string starts from an empty value.
            STranslation stranslation = serializationModel.Translations.FirstOrDefault(c => c.Culture == LocalizableString.DefaultCultureName);
            LocalizableString target = new LocalizableString(stranslation?.Value ?? string.Empty)
            {
                Differentiator = serializationModel.Differentiator
            };
            // Entries for the default culture are skipped here, so a second default entry is
            // dropped. Other cultures are imported in list order: for example, entries for fr and
            // de become two imported translations.
            serializationModel.Translations.Where(c => c.Culture != LocalizableString.DefaultCultureName).ForEach(p => target.ImportTranslation(p.Culture, p.Value));
            return target;
        }
    }
}
