/*
 * Maps role schema permissions to and from SRoleSchemaPermissions. The all-access flag is copied,
 * module names travel as their plain string values, and pipelines go through the injected pipeline
 * reference converter. Only the pipeline reference of each pipeline entry is written, so entry
 * identities are not part of the serialized data.
 */
namespace ObmeDor.UI.Resources.Serialization.Converters
{
    using System.Linq;

    using Autofac.AttributeExtensions;

    using ObmeDor.Core.Security;
    using ObmeDor.Serialization.Converters;
    using ObmeDor.Serialization.Converters.Core;
    using ObmeDor.SerializationModel;

    [SingleInstance(As = new[] { typeof(IModelRoleSchemaPermissionsConverter) })]
    public class ModelRoleSchemaPermissionsConverter : ReferenceTypeConverter<IModelRoleSchemaPermissionsState, SRoleSchemaPermissions>,
        IModelRoleSchemaPermissionsConverter
    {
        private readonly IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter;

        public ModelRoleSchemaPermissionsConverter(IPersistedPipelineReferenceConverter persistedPipelineReferenceConverter)
        {
            this.persistedPipelineReferenceConverter = persistedPipelineReferenceConverter;
        }

        protected override SRoleSchemaPermissions ToSerializationModelWhenNotNull(IModelRoleSchemaPermissionsState domainModel)
        {
            return new SRoleSchemaPermissions
            {
                AllAccess = domainModel.AllAccess,
                Modules = domainModel.Modules.Select(m => m.Value).ToList(),
                Pipelines = domainModel.Pipelines.Select(p => this.persistedPipelineReferenceConverter.ToSerializationModel(p.Pipeline))
                    .ToList(),
            };
        }

        // Each pipeline entry is given a fresh Guid on the way back, so a round trip keeps the
        // pipeline references but yields new entry ids. Both sequences are passed without ToList.
        // Module wrapping, pipeline conversion and Guid creation therefore run when the
        // constructor enumerates them.
        protected override IModelRoleSchemaPermissionsState ToDomainModelWhenNotNull(SRoleSchemaPermissions serializationModel)
        {
            return new ModelRoleSchemaPermissionsState(
                serializationModel.AllAccess,
                serializationModel.Modules.Select(m => new ModuleName(m)),
                serializationModel.Pipelines.Select(
                    p => new ModelRoleSchemaPipelineState(System.Guid.NewGuid(), this.persistedPipelineReferenceConverter.ToDomainModel(p))));
        }
    }
}
