/*
 * Converts a common output step template reference between its domain form and the
 * STemplateReference serialization model. The resource id is copied directly. The name and the
 * last known template state each go through their own injected converter, in both directions. The
 * alias above makes deserialization build the Core settings type, not the same-named class in the
 * imported UI DomainReferences namespace.
 */
namespace ObmeDor.UI.Resources.Serialization.Converters
{
    using Autofac.AttributeExtensions;
    using ObmeDor.Serialization.Converters;
    using ObmeDor.Serialization.Converters.Core;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
    using ObmeDor.SerializationModel;
    using ObmeDor.UI.Resources.DomainReferences;
    using CommonOutputStepTemplateReferenceState = ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.CommonOutputStepTemplateReferenceState;

    [InstancePerDependency]
    public class CommonOutputStepTemplateReferenceConverter : ReferenceTypeConverter<ICommonOutputStepTemplateReferenceState,
        STemplateReference>, ICommonOutputStepTemplateReferenceConverter
    {
        private readonly ILocalizableStringConverter localizableStringConverter;
        private readonly ILastKnownPipelineDefinitionStateConverter lastKnownPipelineDefinitionStateConverter;

        public CommonOutputStepTemplateReferenceConverter(
            ILocalizableStringConverter localizableStringConverter,
            ILastKnownPipelineDefinitionStateConverter lastKnownPipelineDefinitionStateConverter)
        {
            this.localizableStringConverter = localizableStringConverter;
            this.lastKnownPipelineDefinitionStateConverter = lastKnownPipelineDefinitionStateConverter;
        }

        /// <summary>
        /// The domain's LastKnownTemplateState is written to the serialized LastKnownState field.
        /// </summary>
        protected override STemplateReference ToSerializationModelWhenNotNull(ICommonOutputStepTemplateReferenceState domainModel) =>
            new STemplateReference
            {
                ResourceId = domainModel.ResourceId,
                Name = this.localizableStringConverter.ToSerializationModel(domainModel.Name),
                LastKnownState = this.lastKnownPipelineDefinitionStateConverter.ToSerializationModel(domainModel.
                    LastKnownTemplateState)
            };

        /// <summary>
        /// The constructor arguments are passed by position as name, resource id, then state, so
        /// they must stay in the order the Core type's constructor expects.
        /// </summary>
        protected override ICommonOutputStepTemplateReferenceState ToDomainModelWhenNotNull(
            STemplateReference serializationModel) =>
            new CommonOutputStepTemplateReferenceState
            (
                this.localizableStringConverter.ToDomainModel(serializationModel.Name),
                serializationModel.ResourceId,
                this.lastKnownPipelineDefinitionStateConverter.ToDomainModel(serializationModel.
                    LastKnownState)
            );
    }
}
