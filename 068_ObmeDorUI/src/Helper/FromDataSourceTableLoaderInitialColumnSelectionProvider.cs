/*
 * Picks the initial column selection for a pipeline whose loader pulls a table from a data source.
 * ColumnsToSelect keeps each source column judged meaningful. A meaningful column must exist in
 * the staging schema and then qualifies by being required in the source table, a key, or the
 * incremental or partition column. Failing those, it needs a non-binary data type and either no
 * data info, more than one distinct value, or a relationship that references it. If nothing
 * qualifies, the loader's current selection is returned unchanged. Otherwise the name columns that
 * analytics overrides assign to the kept columns are appended and duplicates removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Helper
{
	using Pelvazo.Attributes;

	class FromDataSourceTableLoaderInitialColumnSelectionProvider
	{
		private readonly IReadOnlyModel _model;
		private readonly IFromDataSourceTableLoaderAnalyticsOverridesProvider
			_sourceAnalyticsProvider;

		public FromDataSourceTableLoaderInitialColumnSelectionProvider(
			IReadOnlyModel model,
			IFromDataSourceTableLoaderAnalyticsOverridesProvider sourceAnalyticsProvider)
		{
			_model = model;
			_sourceAnalyticsProvider = sourceAnalyticsProvider;
		}

		public async Task<IReadOnlyList<ColumnId>> ColumnsToSelect(
			IPipeline<IFromDataSourceTableLoader> pipeline,
			System.Threading.CancellationToken cancellationToken)
		{
			var sourceTableSchema = pipeline.Loader.SourceTableSchema;

			var stagingSchema = pipeline.Loader.StagingSchema;
			var sourceColumns = pipeline.Loader.SourceSchema.Columns;

			var meaningfulColumns = sourceColumns
				.Where(
					c =>
						IsMeaningfulColumn(c, pipeline, sourceTableSchema, stagingSchema))
				.ToList();

			// With no meaningful column the analytics overrides are not fetched at all.
			if (meaningfulColumns.None())
			{
				return pipeline.Loader.ColumnSelection.ColumnIds;
			}

			var additionalColumns = NameColumnsToSelect(
				meaningfulColumns,
				sourceColumns,
			await	_sourceAnalyticsProvider.GetAnalyticsOverrides(pipeline.Loader, cancellationToken).ConfigureAwait(false));

			// Name columns follow the meaningful ones, and Distinct drops a name column that is
			// already in the list when it compares equal; e.g. meaningful A and B, where B is A's
			// name column, gives A, B.
			return meaningfulColumns
				.Concat(additionalColumns)
				.Distinct()
				.Select(c => c.Id)
				.ToList();
		}

		private bool IsMeaningfulColumn(
			IColumn column,
			IPipeline<IFromDataSourceTableLoader> pipeline,
			Core.Source.ISourceSchema sourceTableSchema,
			IPipelineTableSchema stagingSchema)
		{
			// A column with no staging counterpart is never selected, whatever the later checks
			// would say.
			var stagingColumn = stagingSchema[column.Id];

			if (stagingColumn == null)
			{
				return false;
			}

			// A column missing from the source table schema counts as not required.
			if (sourceTableSchema.GetColumn(column.Name.Database)?.IsRequired ?? false)
			{
				return true;
			}

			if (pipeline.Loader.IsKey(stagingColumn.Id))
			{
				return true;
			}

			if (IsColumnMeaningfulForSourceLoad(
				column, pipeline.Loader.SourceLoadSettings))
			{
				return true;
			}

			// Binary is the only type rejected here; the checks above can still select a binary
			// column.
			if (!IsMeaningfulDataType(column.DataType))
			{
				return false;
			}

			var dataInfo = pipeline.Loader.DataInfo[column.Id];

			// A column with exactly one distinct value is kept only when a relationship references
			// it, while missing data info keeps the column.
			return dataInfo == null || dataInfo.DistinctCount > 1
				|| IsReferencedByRelationship(column, pipeline);
		}

		private static IEnumerable<IColumn> NameColumnsToSelect(
			IEnumerable<IColumn> meaningfulColumns,
			IReadOnlyList<IColumn> allSourceColumns,
			Core.Analytics.AnalyticsOverrides analyticsOverrides)
		{
			return meaningfulColumns.Select(
				column => GetNameColumn(column, allSourceColumns, analyticsOverrides))
				.NotNull();
		}

		private static IColumn GetNameColumn(
			IColumn columnSelectionColumn,
			IEnumerable<IColumn> allSourceColumns,
			Core.Analytics.AnalyticsOverrides analyticsOverrides)
		{
			return
				GetAttributeNameColumn(
					allSourceColumns,
					analyticsOverrides.Attributes.FirstOrDefault(
						a => a.ColumnName == columnSelectionColumn.Name.Database));
		}

		private static IColumn GetAttributeNameColumn(
			IEnumerable<IColumn> allSourceColumns,
			Core.Analytics.AttributeAnalyticsOverrides attributeAnalyticsOverrides)
		{
			// No override for the column, or no name column in it, gives null, and NotNull then
			// drops it from the extra columns.
			if (attributeAnalyticsOverrides?.NameColumn != null)
			{
				return
					allSourceColumns.FirstOrDefault(
						c =>
							c.Name.Database
								== attributeAnalyticsOverrides.NameColumn);
			}

			return null;
		}

		private static bool IsColumnMeaningfulForSourceLoad(
			IColumn column,
			Core.IncrementalLoad.DerivedSourceLoadSettings sourceLoadSettings)
		{
			return
				sourceLoadSettings.IncrementalLoadSettings?.ColumnName
				== column.Name.Database
				|| sourceLoadSettings.PartitionLoadSettings?.PartitionColumnName
				== column.Name.Database;
		}

		private static bool IsMeaningfulDataType(DataType dataType)
		{
			return dataType.Match(
				integerDataType => true,
				stringDataType => true,
				dateTimeDataType => true,
				numericDataType => true,
				binaryDataType => false,
				booleanDataType => true,
				dateDataType => true,
				picklistDataType => true);
		}

		private bool IsReferencedByRelationship(IColumn column, IPipeline pipeline)
		{
			// Checks this pipeline's own relationships first. It then checks relationships
			// anywhere in the model whose primary key reference is this pipeline, resolving their
			// remote columns against this pipeline's schema.
			if (pipeline.AllRelationships
				.SelectMany(r => r.LocalColumns())
				.Any(c => c.ColumnId == column.Id))
			{
				return true;
			}

			var schema = pipeline.Schema;

			return _model
				.AllPipelines
				.SelectMany(p => p.AllRelationships)
				.Where(r => r.PrimaryKeyReference?.Id == pipeline.Id)
				.SelectMany(r => r.RemoteColumns())
				.Any(c => c.Resolve(schema)?.Id == column.Id);
		}
	}
}
