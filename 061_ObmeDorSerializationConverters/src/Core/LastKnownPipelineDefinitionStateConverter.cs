/*
 * Converts the last known state of a pipeline definition used as a template, which holds a list of
 * columns. The domain Columns become the serialized RequiredColumns and back. Each column is
 * converted one by one by the last known common pipeline column converter, keeping their order.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

namespace ObmeDor.Serialization.Converters.Core
{
    [SingleInstance(As = new[] { typeof(ILastKnownPipelineDefinitionStateConverter) })]

    public class LastKnownPipelineDefinitionStateConverter :
        ReferenceTypeConverter<
            ILastKnownPipelineDefinitionState,
            SLastKnownTemplateReferenceState
        >,
        ILastKnownPipelineDefinitionStateConverter

    {

        private readonly ILastKnownCommonPipelineColumnConverter lastKnownCommonPipelineColumnConverter;

        public LastKnownPipelineDefinitionStateConverter(ILastKnownCommonPipelineColumnConverter lastKnownCommonPipelineColumnConverter)
        {

            this.lastKnownCommonPipelineColumnConverter = lastKnownCommonPipelineColumnConverter;
        }


        // Called by the template reference converter for LastKnownState.
        protected override SLastKnownTemplateReferenceState ToSerializationModelWhenNotNull(ILastKnownPipelineDefinitionState domainModel)
        {
            return new SLastKnownTemplateReferenceState
            {
                RequiredColumns = domainModel.Columns
                    .Select(c => lastKnownCommonPipelineColumnConverter.ToSerializationModel(c))
                    .ToList()
            };
        }

        protected override ILastKnownPipelineDefinitionState ToDomainModelWhenNotNull(SLastKnownTemplateReferenceState serializationModel)
        {
            // The converted columns are materialized with ToList before they reach the
            // LastKnownPipelineDefinitionState constructor; an empty serialized list gives a state
            // with no columns.
            return new LastKnownPipelineDefinitionState(
               serializationModel.RequiredColumns.Select(c => lastKnownCommonPipelineColumnConverter.ToDomainModel(c)).ToList()
            );
        }
    }
}
