/*
 * Converts a pipeline reference to and from SPipelineReference, following the same three-value
 * shape as the data source reference converter: resource id, domain id and name. It needs no
 * dependencies, and one shared instance is registered under IPersistedPipelineReferenceConverter.
 * ModelRoleSchemaPermissionsConverter uses this interface for the pipelines of a role.
 */
namespace ObmeDor.UI.Resources.Serialization.Converters
{
    using System;
    using Autofac.AttributeExtensions;
    using ObmeDor.Serialization.Converters;
    using ObmeDor.Serialization.Converters.Core;
    using ObmeDor.SerializationModel;
    using ObmeDor.UI.Resources.DomainReferences;
    using ObmeDor.Core.DomainModel.Pipelines;

    [SingleInstance(As = new[] { typeof(IPersistedPipelineReferenceConverter) })]
    public class PersistedPipelineReferenceConverter
        : ReferenceTypeConverter<IPipelineReferenceState, SPipelineReference>, IPersistedPipelineReferenceConverter
    {
        protected override SPipelineReference ToSerializationModelWhenNotNull(IPipelineReferenceState domainModel)
        {
            return new SPipelineReference
                       {
                           ResourceId = domainModel.ResourceId,
                           DomainId = (System.Guid)domainModel.Id,
                           Name = domainModel.Name,
                       };
        }

        protected override IPipelineReferenceState ToDomainModelWhenNotNull(SPipelineReference serializationModel)
        {
            return new PipelineReferenceState(
                new ObmeDor.Core.DomainModel.DomainObjectId(serializationModel.DomainId),
                serializationModel.ResourceId,
                serializationModel.Name);
        }
    }
}
