/*
 * Describes what a validation rule or result is about: the model, the process configuration and
 * the objects under check. These objects can be a process script, pipeline, step, column,
 * relationship, loader, index, calendar or filter clause, hierarchy, data source, server,
 * parameter or role. Rules and results each carry one of these contexts, and
 * IValidationLogPropertiesBuilder can render it as JSON.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Security;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IValidationContext
{
    IReadOnlyModel Model { get; }
    IMutableProcessScript ProcessScript { get; }
    ProcessConfiguration ProcessConfiguration { get; }
    IPipeline Pipeline { get; }

    /// <summary>
    /// Analytics, relationship, mapping and step members name the part of a pipeline that a check
    /// concerns.
    /// </summary>
    IColumnWithAnalytics ColumnWithAnalytics { get; }
    ITabularDaxMeasureAnalytics DaxMeasureAnalytics { get; }
    IRelationship PipelineRelationshipBase { get; }
    IManyToManyRelationship ManyToManyRelationship { get; }
    IReferenceRelationship ReferenceRelationship { get; }
    ICubeRelationshipMapping CubeRelationshipMapping { get; }
    IStep Step { get; }

    IColumn Column { get; }
    /// <summary>
    /// Holds an output column of the column settings by id, as a ColumnId rather than as a column
    /// object like Column.
    /// </summary>
    ColumnId ColumnSettingsOutputColumnId { get; }

    /// <summary>
    /// Calculation template group and setting, in hydrated form.
    /// </summary>
    HydratedCalculationTemplateSettingGroup CalculationTemplateSettingGroup { get; }
    IHydratedCalculationTemplateSetting CalculationTemplateSetting { get; }

    ILoader Loader { get; }

    CalendarHierarchy Calendar { get; }
    Clause FilterClause { get; }
    IRelationshipClause RelationshipClause { get; }

    /// <summary>
    /// Hierarchy analytics and one level within that hierarchy.
    /// </summary>
    IHierarchyAnalytics HierarchyAnalytics { get; }
    HierarchyLevel HierarchyLevel { get; }

    /// <summary>
    /// The pipeline index, and one column of that index, for index checks.
    /// </summary>
    IPipelineIndex PipelineIndex { get; }

    IPipelineIndexColumn PipelineIndexColumn { get; }

    IConfiguredDataSource DataSource { get; }
    ICubeServer Cube { get; }
    IWarehouseServer Warehouse { get; }
    LoaderClause LoaderFilterClause { get; }
    UserParameter Parameter { get; }
    /// <summary>
    /// Role members go from the role itself down to its members, dimension permissions, schema
    /// pipeline and table filter expression.
    /// </summary>
    IModelRole Role { get; }
    ModelRoleMember RoleMember { get; }
    IModelRoleDimensionPermissions RoleDimensionPermissions { get; }
    IModelRoleSchemaPipeline RoleSchemaPipeline { get; }
    TableFilterExpression RoleTableFilterExpression { get; }
    /// <summary>
    /// The setting key and the company narrow a data source check down to one setting and one
    /// company value.
    /// </summary>
    string DataSourceSettingKey { get; }
    CompanyValue DataSourceCompany { get; }
    /// <summary>
    /// Nullable, so a context can carry no answer at all besides true or false.
    /// </summary>
    bool? PreventsTestConnection { get; }
    string TestConnectionResultKey { get; }
    ResourceProperties ConflictingResource { get; }
}
