using ObmeDor.Core.Analytics;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Security;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Validation
{
    /// <summary>
    /// Provides the accompanying data for conflicts against a resource and any offending resources.
    /// </summary>
    public record ValidationContext : IValidationContext
    {
        /// <inheritdoc/>
        public IReadOnlyModel? Model { get; init; }
     
        /// <inheritdoc/>
        public IMutableProcessScript? ProcessScript { get; init; }

        /// <inheritdoc />
        public ProcessConfiguration? ProcessConfiguration { get; init; }
      
        /// <inheritdoc/>
        public IPipeline? Pipeline { get; init; }
        
        /// <inheritdoc />
        public IColumnWithAnalytics? ColumnWithAnalytics { get; init; }

        /// <inheritdoc />
        public ITabularDaxMeasureAnalytics? DaxMeasureAnalytics { get; init; }

        /// <inheritdoc />
        public IHierarchyAnalytics? HierarchyAnalytics { get; init; }

        /// <inheritdoc />
        public HierarchyLevel? HierarchyLevel { get; init; }

        /// <inheritdoc />
        public IPipelineIndex? PipelineIndex { get; init; }

        /// <inheritdoc />
        public IPipelineIndexColumn? PipelineIndexColumn { get; init; }

        /// <inheritdoc />
        public IRelationship? PipelineRelationshipBase { get; init; }

        /// <inheritdoc />
        public IManyToManyRelationship? ManyToManyRelationship { get; init; }

        /// <inheritdoc />
        public IReferenceRelationship? ReferenceRelationship { get; init; }

        /// <inheritdoc />
        public ICubeRelationshipMapping? CubeRelationshipMapping { get; init; }
        
        /// <inheritdoc />
        public IStep? Step { get; init; }
        
        /// <inheritdoc/>
        public IColumn? Column { get; init; }

        /// <inheritdoc />
        public ColumnId? ColumnSettingsOutputColumnId { get; init; }

        /// <inheritdoc />
        public HydratedCalculationTemplateSettingGroup? CalculationTemplateSettingGroup { get; init; }

        /// <inheritdoc />
        public IHydratedCalculationTemplateSetting? CalculationTemplateSetting { get; init; }

        /// <inheritdoc />
        public ILoader? Loader { get; init; }

        /// <inheritdoc />
        public CalendarHierarchy? Calendar { get; init; }

        /// <inheritdoc />
        public LoaderClause? LoaderFilterClause { get; init; }

        /// <inheritdoc />
        public UserParameter? Parameter { get; init; }

        /// <inheritdoc />
        public Clause? FilterClause { get; init; }

        /// <inheritdoc />
        public IRelationshipClause? RelationshipClause { get; init; }

        /// <inheritdoc />
        public IConfiguredDataSource? DataSource { get; init; }
      
        /// <inheritdoc/>
        public string DataSourceSettingKey { get; init; }

        /// <inheritdoc/>
        public ObmeDor.DataSource.Schema.CompanyValue DataSourceCompany { get; init; }

        /// <inheritdoc />
        public bool? PreventsTestConnection { get; init; }

        /// <inheritdoc />
        public string? TestConnectionResultKey { get; init; }

        /// <inheritdoc />
        public ICubeServer? Cube { get; init; }

        /// <inheritdoc />
        public IWarehouseServer? Warehouse { get; init; }

        /// <inheritdoc />
        public IModelRole? Role { get; init; }

        /// <inheritdoc />
        public ModelRoleMember? RoleMember { get; init; }

        /// <inheritdoc />
        public IModelRoleDimensionPermissions? RoleDimensionPermissions { get; init; }

        /// <inheritdoc />
        public IModelRoleSchemaPipeline? RoleSchemaPipeline { get; init; }

        /// <inheritdoc />
        public TableFilterExpression? RoleTableFilterExpression { get; init; }
        
        /// <inheritdoc/>
        public GarmeFen.Core.Resources.ResourceProperties? ConflictingResource { get; init; }
    }
}
