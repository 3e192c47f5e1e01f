/*
 * Exposes a validation result to TypeScript as flat values: its codes, severity and message
 * arguments, plus the id of each object in its validation context. Every property reads the
 * wrapped result on access rather than storing a value. A context member that is absent yields
 * null or false. StepId and ColumnId switch branches when the context carries a column with
 * analytics. ColumnId switches again when a column-settings output column is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UI.Helper
{
	[UsedInTypeScript]
	public class ValidationResultViewModel
	{
		private readonly IValidationResult _rule;

		public ValidationResultViewModel(
			IValidationResult rule)
		{
			_rule = rule;
		}

		public Enum Code => _rule.Code;

		public Enum MessageCode => _rule.MessageCode;

		/// <summary>
		/// The full type name tells which enum type the message code value belongs to; this throws
		/// if MessageCode is null.
		/// </summary>
		public string MessageCodeType => _rule.MessageCode.GetType().FullName;

		public Severity Severity => _rule.Severity;

		public IEnumerable<object> MessageArguments => _rule.MessageArguments;

		/// <summary>
		/// Domain ids here unwrap their inner Guid, and an absent context member gives null instead
		/// of throwing.
		/// </summary>
		public Guid? ModelId => _rule.ValidationContext.Model?.Id.Value;

		public Guid? ProcessScriptId => _rule.ValidationContext.ProcessScript?.ProcessScriptId.Value;

		public Guid? ProcessConfigurationId
			=> _rule.ValidationContext.ProcessConfiguration?.Id;

		public Guid? PipelineId => _rule.ValidationContext.Pipeline?.Id.Value;

		[CanBeNull]
		public string PipelineHierarchyId => _rule.ValidationContext.HierarchyAnalytics?.Id.Value;

		public Guid? PipelineHierarchyLevelId => _rule.ValidationContext.HierarchyLevel?.Id;

		[CanBeNull]
		public string PipelineIndexId => _rule.ValidationContext.PipelineIndex?.Id;

		public Guid? PipelineIndexColumnId
			=> _rule.ValidationContext.PipelineIndexColumn?.Id.Value;

		public Guid? PipelineRelationshipId
			=> _rule.ValidationContext.PipelineRelationshipBase?.Id.Value;

		public Guid? ManyToManyRelationshipId
			=> _rule.ValidationContext.ManyToManyRelationship?.Id.Value;

		public Guid? ReferenceRelationshipId
			=> _rule.ValidationContext.ReferenceRelationship?.Id.Value;

		public Guid? PipelineRelationshipMappingId
			=> _rule.ValidationContext.CubeRelationshipMapping?.Id;

		public Guid? ParameterId => _rule.ValidationContext.Parameter?.Id.Value;

		public bool IsLoader => _rule.ValidationContext.Loader != null;

		/// <summary>
		/// True when either a cube or a warehouse is present in the context.
		/// </summary>
		public bool IsModelServer => IsCube || IsWarehouse;

		public bool IsCube => _rule.ValidationContext.Cube != null;

		public bool IsWarehouse => _rule.ValidationContext.Warehouse != null;

		[CanBeNull]
		public string DataSourceSettingKey => _rule.ValidationContext.DataSourceSettingKey;

		public bool? PreventsTestConnection => _rule.ValidationContext.PreventsTestConnection;

		[CanBeNull]
		public string TestConnectionResultKey => _rule.ValidationContext.TestConnectionResultKey;

		[CanBeNull]
		public string DataSourceCompany => _rule.ValidationContext.DataSourceCompany;

		/// <summary>
		/// With an analytics column, the step is the last step of the context pipeline rather than
		/// the context step. Last throws if that pipeline has no steps, and a missing pipeline
		/// gives null.
		/// </summary>
		public Guid? StepId => IsAnalytics
			? _rule.ValidationContext.Pipeline?.Steps.Last().Id
			: _rule.ValidationContext.Step?.Id;

		[CanBeNull]
		public string ColumnId
		{
			// A set column-settings output column takes priority; otherwise the analytics column
			// or the plain column supplies the id.
			get => IsColumnSettings ? SettingsColumnId : NonSettingsColumnId;
		}

		/// <summary>
		/// Only whether the output column id is set matters here, not its value.
		/// </summary>
		public bool IsColumnSettings => _rule.ValidationContext.ColumnSettingsOutputColumnId != null;

		public Guid? DaxMeasureId => _rule.ValidationContext.DaxMeasureAnalytics?.Id.Value;

		public Guid? CalculationTemplateSettingGroupId
			=> _rule.ValidationContext.CalculationTemplateSettingGroup?.Id;

		[CanBeNull]
		public string CalculationTemplateSettingKey
			=> _rule.ValidationContext.CalculationTemplateSetting?.Key;

		public Guid? FilterClauseId
			=> _rule.ValidationContext.FilterClause?.Id;

		public Guid? RelationshipClauseId
			=> _rule.ValidationContext.RelationshipClause?.Id;

		public Guid? SourceFilterClauseId
			=> _rule.ValidationContext.LoaderFilterClause?.Id;

		public Guid? CalendarId => _rule.ValidationContext.Calendar?.Id;

		public Guid? DataSourceId => _rule.ValidationContext.DataSource?.Id.Value;

		public Guid? RoleId => _rule.ValidationContext.Role?.Id;

		public Guid? RoleMemberId => _rule.ValidationContext.RoleMember?.Id;

		[CanBeNull]
		public string RoleCubeDimensionId => _rule.ValidationContext.RoleDimensionPermissions?.CubeDimensionId;

		public Guid? RoleSchemaPipelineId => _rule.ValidationContext.RoleSchemaPipeline?.Id;

		[CanBeNull]
		public string RoleTableFilterTableName => _rule.ValidationContext.RoleTableFilterExpression?.TableName;

		public Guid? ConflictingResourceId => _rule.ValidationContext.ConflictingResource?.Id;

		/// <summary>
		/// Any analytics column in the context moves both StepId and ColumnId to their analytics
		/// branch.
		/// </summary>
		private bool IsAnalytics => _rule.ValidationContext.ColumnWithAnalytics != null;

		private string SettingsColumnId => _rule.ValidationContext.ColumnSettingsOutputColumnId?.Value;

		/// <summary>
		/// In the analytics branch the context's plain Column is ignored even when it is set.
		/// </summary>
		private string NonSettingsColumnId => IsAnalytics
			? _rule.ValidationContext.ColumnWithAnalytics?.Id.Value
			: _rule.ValidationContext.Column?.Id.Value;
	}
}
