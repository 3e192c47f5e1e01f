/*
 * Copies the two profile settings flags between ProfileSettings and SProfileSettings member by
 * member, with no nested converters.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Autofac registers one shared instance exposed as IProfileSettingsConverter; the class keeps
    /// no fields, so the shared instance carries no state between calls.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IProfileSettingsConverter) })]
    public class ProfileSettingsConverter :
        ReferenceTypeConverter<ProfileSettings, SProfileSettings>,
        IProfileSettingsConverter
    {
        protected override SProfileSettings ToSerializationModelWhenNotNull(ProfileSettings domainModel)
        {
            return new SProfileSettings
            {
                DetectDataRelationships = domainModel.DetectDataRelationships,
                ProfileAdditionalSources = domainModel.ProfileAdditionalSources,
            };
        }

        protected override ProfileSettings ToDomainModelWhenNotNull(SProfileSettings serializationModel)
        {
            // Named arguments bind each stored value to its parameter, so reordering the
            // constructor's parameters cannot silently swap the two values.
            return new ProfileSettings(
                DetectDataRelationships: serializationModel.DetectDataRelationships,
                ProfileAdditionalSources: serializationModel.ProfileAdditionalSources);
        }
    }
}
