using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
	/// <summary>
	/// Validation rule that ensures if a keyed source (capturing deletes) has been selected, at least one column that is required for deletes is also selected as a source column.
	/// </summary>
	internal class RequiredSourceColumnForDeletesNotSelectedValidationRule : IValidationRule
	{
		private IFromDataSourceTableLoader Loader;

		public RequiredSourceColumnForDeletesNotSelectedValidationRule ( IValidationContext validationContext, IFromDataSourceTableLoader loader )
		{
			this.Loader = loader;
			this.ValidationContext = validationContext;
		}

		#region IValidationRule Members


		public Enum Code
		{
			get
			{
				return ValidationCode.RequiredSourceColumnForDeletesNotSelected;
			}
		}

		public IValidationContext ValidationContext { get; }

		public Severity Severity
		{
			get
			{
				return Severity.Error;
			}
		}

		public IStringFormatArguments MessageArguments
		{
			get
			{
				// Lists every required-for-deletes column not selected, each quoted and
				// comma-separated, e.g. "Id", "Version"; empty when the schema has no columns.
				string columnNames = GetUnselectedRequiredColumns().Select(c => "\"" + c.Name + "\"").Join(", ");
				return new StringFormatArguments(columnNames);
			}
		}

		public bool? Validate ()
		{
			// Without a column list, or when deletes aren't captured, the rule neither passes nor
			// fails and returns null.
			if (Loader.SourceTableSchema?.Columns == null || !Loader.CaptureSourceDeletes)
			{
				return null; // unknown
			}

			// Passes only when every column required for deletes is selected; a schema with no
			// such columns always passes.
			return GetUnselectedRequiredColumns().Count == 0;
		}

		#endregion


		/// <summary>
		/// Compares by column name: selected ids are resolved through the source schema, ids it
		/// can't resolve are dropped, so required columns stay reported as missing.
		/// </summary>
		private IReadOnlyList<SourceSchemaColumn> GetUnselectedRequiredColumns ()
		{
			if (Loader.SourceTableSchema?.Columns == null)
			{
				return Array.Empty<SourceSchemaColumn>();
			}

			// Get the names of selected columns
			HashSet<string> selectedColumnNames = Loader.ColumnSelection.ColumnIds.Select(id => Loader.SourceTableSchema.GetColumn((string)id)?.Name).NotNull().ToHashSet();

			// Find source schema columns that are required for deletes but not selected
			List<SourceSchemaColumn> unselectedRequiredColumns = Loader.SourceTableSchema.Columns
				.Where(col => col.IsRequiredForDeletes && !selectedColumnNames.Contains(col.Name))
				.ToList();

			return unselectedRequiredColumns;
		}
	}
}
