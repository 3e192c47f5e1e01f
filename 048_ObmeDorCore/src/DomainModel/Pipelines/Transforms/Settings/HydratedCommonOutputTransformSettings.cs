/*
 * Gives a read-write view over stored common-output state: a template reference and a map from
 * template column name to input column id. Template columns come from the resolved definition if
 * possible, else from its last known state, else none. Each query checks the mappings against the
 * current input schema, so results change when either the mappings or the upstream schema change.
 * Mutators edit the shared state directly.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public class HydratedCommonOutputTransformSettings : IHydratedCommonOutputTransformSettings
	{
		private readonly CommonOutputTransformSettingsState state;
		private readonly ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater;

		public HydratedCommonOutputTransformSettings(CommonOutputTransformSettingsState state, ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
		{
			this.state = state;
			this.commonOutputStepTemplateReferenceHydrater = commonOutputStepTemplateReferenceHydrater;
		}

		public void SetTemplate(ICommonOutputStepTemplateReferenceState template)
		{
			state.Template = MaybeEx.Maybe(template);
		}

		public IReadOnlyList<MappedCommonOutputColumnSetting> MappedOutputColumns(IPipelineTableSchema inputSchema)
		{
			// Not de-duplicated by name, unlike UnmappedOutputColumns, so a name listed twice in
			// the template yields two mapped entries.
			var mappedColumnSettings =
				Columns()
					.Where(c => MappedInStateAndInputSchema(c, inputSchema))
					.Select(CreateMappedColumnSetting);

			return mappedColumnSettings.ToArray();
		}

		private MappedCommonOutputColumnSetting CreateMappedColumnSetting(CommonPipelineColumn column)
		{
			var setting = new MappedCommonOutputColumnSetting(
				state.ColumnMappings[column.Name.DefaultCultureValue],
				new DatabaseObjectName(new DisplayName(column.Name.DefaultCultureValue)),
				column.DataType);
			return setting;
		}

		public IReadOnlyList<UnmappedCommonOutputColumnSetting> UnmappedOutputColumns(IPipelineTableSchema inputSchema)
		{
			var unmappedColumnSettings =
				Columns()
					.DistinctBy(t => t.Name.DefaultCultureValue)
					.Where(c => !MappedInStateAndInputSchema(c, inputSchema))
					.Select(CreateUnmappedColumnSetting);

			return unmappedColumnSettings.ToArray();
		}

		private static UnmappedCommonOutputColumnSetting CreateUnmappedColumnSetting(CommonPipelineColumn column)
		{
			var setting = new UnmappedCommonOutputColumnSetting(
				new ColumnId(column.Name.DefaultCultureValue.SHA512HashShort()),
				new DatabaseObjectName(new DisplayName(column.Name.DefaultCultureValue)),
				column.DataType,
				column.Optional);
			return setting;
		}

		private bool MappedInStateAndInputSchema(CommonPipelineColumn column, IPipelineTableSchema inputSchema)
		{
			return MappedInStateAndInputSchema(column.Name.DefaultCultureValue, inputSchema);
		}

		private bool MappedInStateAndInputSchema(string columnName, IPipelineTableSchema inputSchema)
		{
			// A column counts as mapped only if it has a mapping and the mapped input column still
			// exists in the schema. Example: with "Amount" mapped to id X, dropping X upstream
			// moves "Amount" to the unmapped list.
			return
				state.ColumnMappings.TryGetValue(columnName, out var inputColumn)
				&& inputSchema[inputColumn] != null;
		}

		private IReadOnlyList<CommonPipelineColumn> Columns()
		{
			// Prefers live columns from the resolved definition. If resolution yields nothing, it
			// falls back to the reference's last known columns, and with no template it returns an
			// empty list.
			return ResolveTemplate().Match(t => t.Columns,
				() => Template.Match(t => t.LastKnownState.Columns, new List<CommonPipelineColumn>()));
		}

		public Maybe<ICommonPipelineDefinition> ResolveTemplate()
		{
			return Template.SelectMaybe(t => t.Resolve());
		}

		/// <summary>
		/// Hydrated again on every access, so each call to Columns resolves the template anew.
		/// </summary>
		public Maybe<ICommonOutputStepTemplateReference> Template =>
			state.Template.Select(commonOutputStepTemplateReferenceHydrater.Hydrate);

		public void ClearSettings()
		{
			state.ColumnMappings.Clear();
			state.Template = null;
		}

		public void MapColumn(ColumnId columnId, DatabaseName databaseName)
		{
			state.ColumnMappings[databaseName.Value] = columnId;
		}

		public void UnmapColumn(DatabaseName databaseName)
		{
			state.ColumnMappings.Remove(databaseName.Value);
		}

		public bool HasUnmappedColumn(DatabaseName databaseName, IPipelineTableSchema inputSchema)
		{
			// A name not in the template returns false even though it has no mapping.
			return HasColumn(databaseName) && !MappedInStateAndInputSchema(databaseName.Value, inputSchema);
		}

		private bool HasColumn(DatabaseName databaseName)
		{
			return Columns().Any(c => c.Name.DefaultCultureValue == databaseName.Value);
		}

		public MappedCommonOutputColumnSetting GetMappedColumnSetting(ColumnId columnId, IPipelineTableSchema inputSchema)
		{
			// Both lookups rebuild the full list on each call and return default when no entry has
			// the id.
			return MappedOutputColumns(inputSchema)
				.FirstOrDefault(c => c.OutputColumnId == columnId);
		}

		public UnmappedCommonOutputColumnSetting GetUnmappedColumnSetting(ColumnId columnId,
			IPipelineTableSchema inputSchema)
		{
			return UnmappedOutputColumns(inputSchema)
				.FirstOrDefault(c => c.OutputColumnId == columnId);
		}
	}
}
