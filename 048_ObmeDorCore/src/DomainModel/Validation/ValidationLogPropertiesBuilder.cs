/*
 * Produces text for logging validation results. A result's message code is localised in the
 * invariant culture and formatted with its arguments. A validation context becomes a flat JSON
 * object naming whichever pipeline, column, hierarchy, relationship, step, role or other element
 * it points at.
 */
using System.Globalization;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation
{
    [SingleInstance(As = [typeof(IValidationLogPropertiesBuilder)])]
    public class ValidationLogPropertiesBuilder : IValidationLogPropertiesBuilder
    {
        public string GetFormattedMessage(IValidationResult result)
        {
            // The invariant culture keeps logged messages the same whatever culture the current
            // user has.
            return result.MessageCode.GetLocalizedInCulture(CultureInfo.InvariantCulture).FormatWithSafe(result.MessageArguments.ToArray());
        }

        public string GetValidationContextJson(IValidationContext validationContext)
        {
            // Each context part that is absent gives a null property here; Column is used only
            // when ColumnWithAnalytics is absent, the cube mapping appears as foreign-key name,
            // "->" and primary-key name (for example CustomerId->Id), and the loader, cube and
            // warehouse are logged only as present or absent flags.
            return new
            {
                PipelineName = validationContext.Pipeline?.Name.Display,
                ColumnName = (validationContext.ColumnWithAnalytics ?? validationContext.Column)?.Name.Display,
                HierarchyName = validationContext.HierarchyAnalytics?.Name,
                HierarchyLevelAttributeId = validationContext.HierarchyLevel?.AttributeId,
                PipelineRelationshipName = validationContext.PipelineRelationshipBase?.Name,
                CubeRelationshipMapping = validationContext.CubeRelationshipMapping.Safe(m => m.ForeignKey.Name + "->" + m.PrimaryKey.Name),
                StepName = validationContext.Step?.Name,
                ColumnSettingsOutputColumnId = validationContext.ColumnSettingsOutputColumnId,
                IsLoaderPipelineType = (validationContext.Loader != null),
                CalendarName = validationContext.Calendar?.CalendarName,
                ProcessConfigurationName = validationContext.ProcessConfiguration?.Name,
                ProcessScriptName = validationContext.ProcessScript?.Name,
                DataSourceName = validationContext.DataSource?.Name,
                IsCubeType = (validationContext.Cube != null),
                IsWarehouseType = (validationContext.Warehouse != null),
                ParameterName = validationContext.Parameter?.Name,
                PermissionRoleName = validationContext.Role?.Name,
                RoleMemberName = validationContext.RoleMember?.FriendlyName,
                RoleDimensionPermissionsName = validationContext.RoleDimensionPermissions?.FriendlyName,
                RolePipelineName = validationContext.RoleSchemaPipeline?.Pipeline.Name
            }
            .PelvazoToCleanJson();
        }
    }
}
