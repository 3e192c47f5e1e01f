/*
 * Converts role model permissions between the domain state and SRoleModelPermissions, in both
 * directions. Schema permissions and each dimension permission go to the two injected converters,
 * while table filter expressions are copied field by field here, so that last mapping is the only
 * one this class owns. The SingleInstance attribute registers one shared instance under
 * IModelRoleModelPermissionsConverter, and the container supplies both nested converters to the
 * constructor.
 */
namespace ObmeDor.UI.Resources.Serialization.Converters
{
    using System.Linq;

    using Autofac.AttributeExtensions;

    using ObmeDor.Core.Security;
    using ObmeDor.Serialization.Converters;
    using ObmeDor.SerializationModel;

    [SingleInstance(As = new[] { typeof(IModelRoleModelPermissionsConverter) })]
    public class ModelRoleModelPermissionsConverter : ReferenceTypeConverter<IModelRoleModelPermissionsState, SRoleModelPermissions>,
        IModelRoleModelPermissionsConverter
    {
        private readonly IModelRoleSchemaPermissionsConverter modelRoleSchemaPermissionsConverter;
        private readonly IModelRoleDimensionPermissionsConverter modelRoleDimensionPermissionsConverter;

        public ModelRoleModelPermissionsConverter(
            IModelRoleSchemaPermissionsConverter modelRoleSchemaPermissionsConverter,
            IModelRoleDimensionPermissionsConverter modelRoleDimensionPermissionsConverter)
        {
            this.modelRoleSchemaPermissionsConverter = modelRoleSchemaPermissionsConverter;
            this.modelRoleDimensionPermissionsConverter = modelRoleDimensionPermissionsConverter;
        }

        // Builds the serialized form. Both collections are materialized with ToList, so the result
        // holds new lists rather than lazy queries over the domain collections. Each table filter
        // keeps just its table name and DAX expression.
        protected override SRoleModelPermissions ToSerializationModelWhenNotNull(IModelRoleModelPermissionsState domainModel)
        {
            return new SRoleModelPermissions
            {
                SchemaPermissions = this.modelRoleSchemaPermissionsConverter.ToSerializationModel(domainModel.SchemaPermissions),
                DimensionPermissions = domainModel.DimensionPermissions
                    .Select(p => this.modelRoleDimensionPermissionsConverter.ToSerializationModel(p)).ToList(),
                TableFilterExpressions = domainModel.TableFilterExpressions
                    .Select(t => new STableFilterExpression
                    {
                        TableName = t.TableName,
                        DaxFilterExpression = t.DaxFilterExpression,
                    }).ToList(),
            };
        }

        // Reverses the mapping, preserving list order. Each serialized filter becomes a new
        // TableFilterExpression built from the same two fields.
        protected override IModelRoleModelPermissionsState ToDomainModelWhenNotNull(SRoleModelPermissions serializationModel)
        {
            return new ModelRoleModelPermissionsState(
                this.modelRoleSchemaPermissionsConverter.ToDomainModel(serializationModel.SchemaPermissions),
                serializationModel.DimensionPermissions.Select(p => this.modelRoleDimensionPermissionsConverter.ToDomainModel(p))
                    .ToList(),
                serializationModel.TableFilterExpressions.Select(t => new TableFilterExpression(t.TableName, t.DaxFilterExpression)).ToList());
        }
    }
}
