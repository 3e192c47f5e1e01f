/*
 * Converts a reference to a common output step template between its domain state and its
 * serialized form. The resource id is copied directly and the name goes through the localizable
 * string converter. The last known template state goes through the last known pipeline definition
 * state converter, which in turn converts its columns.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{

    [SingleInstance(As = new[] { typeof(ICommonOutputStepTemplateReferenceConverter) })]
    public class CommonOutputStepTemplateReferenceConverter :
        ReferenceTypeConverter<
            ICommonOutputStepTemplateReferenceState,
            STemplateReference>,
        ICommonOutputStepTemplateReferenceConverter

    {
        // Used for the template's display name in both directions.
        private readonly ILocalizableStringConverter localizableStringConverter;
        private readonly ILastKnownPipelineDefinitionStateConverter lastKnownPipelineDefinitionStateConverter;

        public CommonOutputStepTemplateReferenceConverter(ILocalizableStringConverter localizableStringConverter, ILastKnownPipelineDefinitionStateConverter lastKnownPipelineDefinitionStateConverter)
        {
            this.localizableStringConverter = localizableStringConverter;
            this.lastKnownPipelineDefinitionStateConverter = lastKnownPipelineDefinitionStateConverter;
        }

        protected override STemplateReference ToSerializationModelWhenNotNull(ICommonOutputStepTemplateReferenceState domainModel)
        {
            return new STemplateReference {
                ResourceId = domainModel.ResourceId,
                Name = localizableStringConverter.ToSerializationModel(domainModel.Name),
                LastKnownState = lastKnownPipelineDefinitionStateConverter.ToSerializationModel(domainModel.LastKnownTemplateState)
            };
        }

        protected override ICommonOutputStepTemplateReferenceState ToDomainModelWhenNotNull(STemplateReference serializationModel)
        {
            // The constructor takes the name before the resource id, unlike the property order on
            // the serialized side. It always builds the concrete
            // CommonOutputStepTemplateReferenceState, whatever implementation was saved.
            return new CommonOutputStepTemplateReferenceState(localizableStringConverter.ToDomainModel(serializationModel.Name), serializationModel.ResourceId, lastKnownPipelineDefinitionStateConverter.ToDomainModel(serializationModel.LastKnownState));
        }
    }
}
