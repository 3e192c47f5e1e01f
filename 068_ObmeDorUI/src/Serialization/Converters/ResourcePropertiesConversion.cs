using GarmeFen.Core.Resources.SerializationModels;
using SerializedResource = GarmeFen.Core.Resources.SerializationModels.Resource;

namespace ObmeDor.UI.Serialization.Converters;

/// <summary>
/// The properties every resource carries (id, name, description and their translations), copied between a
/// domain resource and its serialized model, as 030's OLAP resource conversion does for its own.
/// </summary>
internal static class ResourcePropertiesConversion
{
    public static T WithSerializedResourceProperties<T>(this T serialized, GarmeFen.Core.Resources.Resource domain) where T : SerializedResource =>
        (T)((SerializedResource)serialized with
        {
            ResourceId = domain.Id,
            Name = domain.Name?.DefaultCultureValue ?? string.Empty,
            NameTranslations = domain.Name?.ToTranslations() ?? Translations.Empty,
            Description = domain.Description?.DefaultCultureValue ?? string.Empty,
            DescriptionTranslations = domain.Description?.ToTranslations() ?? Translations.Empty,
        });

    public static T WithDomainResourceProperties<T>(this T domain, SerializedResource serialized) where T : GarmeFen.Core.Resources.Resource
    {
        domain.Id = serialized.ResourceId;
        domain.Name = serialized.Name.ToLocalizableString(serialized.NameTranslations);
        domain.Description = (serialized.Description ?? string.Empty).ToLocalizableString(serialized.DescriptionTranslations);
        return domain;
    }
}
