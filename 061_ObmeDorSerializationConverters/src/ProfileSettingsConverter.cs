/*
 * Copies the two profiling options, DetectDataRelationships and ProfileAdditionalSources, between
 * ProfileSettings and its serialization record, with no further conversion.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters
{
    [SingleInstance(As = new[] { typeof(IProfileSettingsConverter) })]
    public class ProfileSettingsConverter : ReferenceTypeConverter<ProfileSettings, SProfileSettings>, IProfileSettingsConverter
    {
        protected override SProfileSettings ToSerializationModelWhenNotNull(ProfileSettings domainModel)
        {
            return new SProfileSettings
            {
                DetectDataRelationships = domainModel.DetectDataRelationships,
                ProfileAdditionalSources = domainModel.ProfileAdditionalSources
            };
        }

        protected override ProfileSettings ToDomainModelWhenNotNull(SProfileSettings serializationModel)
        {
            // Arguments are passed by position in the same order the writer fills the fields, with
            // relationship detection first.
            return new ProfileSettings(serializationModel.DetectDataRelationships, serializationModel.ProfileAdditionalSources);
        }
    }
}
