/*
 * Computes display names for the source columns that have a staging column and no name override.
 * It returns only the names that differ from each column's current display name. Each name starts
 * as a clash-resolving friendly name and is made unique, ignoring case, against names already
 * chosen in this pass. If that name clashes with a staging column, it is regenerated and made
 * unique against both chosen and staging names. Columns are handled in source schema order, and
 * namesSoFar grows as each is named, so earlier columns keep their preferred names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Workers;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines {
	[SingleInstance(As = new[] { typeof(ISourceColumnDisplayNameSanitizedNameGenerator) })]
	public class SourceColumnDisplayNameSanitizedNameGenerator : ISourceColumnDisplayNameSanitizedNameGenerator {
		public SourceColumnDisplayNameSanitizedNameGenerator(
			IFriendlyNameGeneratorFactory friendlyNameGeneratorFactory,
			IPelvazoSystemColumnsProvider pelvazoSystemColumnsProvider,
			IUniqueNameGenerator uniqueNameGenerator) {
			friendlyNames = friendlyNameGeneratorFactory;
			pelvazoSystemColumns = pelvazoSystemColumnsProvider;
			uniqueNames = uniqueNameGenerator;
		}

		public IDictionary<ColumnId, DisplayName> GeneratorSanitizedColumnDisplayNames(IFromDataSourceLoader loader) {
			// Display names of the system columns for this loader; they are passed down to decide
			// when a clashing name gets " (Source)" appended.
			var reservedSuffixes = pelvazoSystemColumns.GetColumns(loader).Select(c => c.Name.Display).ToHashSet();
			// OrdinalIgnoreCase makes "Amount" and "amount" count as the same name during
			// uniquing.
			var namesSoFar = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			// The generator is built over every column of the source table schema, not only the
			// filtered ones.
			var friendlyNames = this.friendlyNames.CreateClashResolvingFriendlyNameGenerator(loader.SourceTableSchema.Columns);
			IDictionary<ColumnId, DisplayName> friendlyColumnNames = new Dictionary<ColumnId, DisplayName>();
			foreach (var column in GetSourceSchemaColumnsWithStagingColumnAndNoOverride(loader)) {
				// The matching source table column is found by the column's database name.
				var sourceSchemaColumn = loader.SourceTableSchema.GetColumn((string)column.Name.Database);
				var uniqueDisplayName = GetUniqueColumnDisplayName(namesSoFar, new DisplayName(friendlyNames.GetFriendlyName(sourceSchemaColumn)));
				uniqueDisplayName = GenerateUniqueNameAgainstStaging(sourceSchemaColumn, column.Id, uniqueDisplayName, namesSoFar, loader, reservedSuffixes);
				// Records the final name so later columns in the loop avoid it.
				namesSoFar.Add((string)uniqueDisplayName);
				// An unchanged name adds no entry, so an empty result means no column needs
				// renaming.
				if (uniqueDisplayName != column.Name.Display) {
					friendlyColumnNames.Add(column.Id, uniqueDisplayName);
				}
			}
			return friendlyColumnNames;
		}

		private DisplayName GenerateUniqueNameAgainstStaging(SourceSchemaColumn sourceColumn, ColumnId columnId, DisplayName uniqueDisplayName, IEnumerable<string> displayNamesSoFar,
			IFromDataSourceLoader loader, HashSet<DisplayName> pelvazoColumns) {
			// The name stands unless it clashes with a staging column, in which case a new one is
			// built below.
			var stagingColumnClash = IsClashWithStagingColumn(uniqueDisplayName, columnId, loader);
			if (stagingColumnClash) {
				var initialDisplayName = GetInitialDisplayNameToResolveStagingColumnClash(sourceColumn, uniqueDisplayName, pelvazoColumns);
				// The fresh set joins names chosen so far with every staging display name, so the
				// retry avoids both. It is built per call and leaves namesSoFar itself unchanged.
				uniqueDisplayName = GetUniqueColumnDisplayName(new HashSet<string>(GetNamesSoFarAndStagingNames(loader, displayNamesSoFar), StringComparer.OrdinalIgnoreCase), initialDisplayName);
			}
			return uniqueDisplayName;
		}

		// If the name equals a system column name "X", the start point becomes "X (Source)".
		// Otherwise it uses the suffix-appending friendly name of the source column.
		private DisplayName GetInitialDisplayNameToResolveStagingColumnClash(SourceSchemaColumn sourceColumn, DisplayName uniqueDisplayName, HashSet<DisplayName> pelvazoColumns) {
			return pelvazoColumns.Contains(uniqueDisplayName)
				? new DisplayName((string)uniqueDisplayName + " (Source)")
				: new DisplayName(friendlyNames.CreateSuffixAppendingFriendlyNameGenerator().GetFriendlyName(sourceColumn));
		}

		// A non-null stagingSchema[c.Id] means the column exists in staging. Columns with a name
		// override are skipped so their chosen names are left alone.
		private static IReadOnlyList<IColumn> GetSourceSchemaColumnsWithStagingColumnAndNoOverride(IFromDataSourceLoader loader) {
			var stagingSchema = loader.StagingSchema;
			return loader.SourceSchema.Columns
				.Where(c => stagingSchema[c.Id] != null && !HasDisplayOverride(loader, c.Id))
				.ToList();
		}

		// Only an override that sets NameUpdateOptions counts; an override that changes other
		// options does not exclude the column.
		private static bool HasDisplayOverride(IFromDataSourceLoader loader, ColumnId columnId) {
			return loader.GetOverride(columnId)?.NameUpdateOptions != null;
		}

		// Counts as a clash when no staging column with this name has this column's id, including
		// when no staging column uses the name at all. The lookup is rebuilt on every call.
		private static bool IsClashWithStagingColumn(DisplayName uniqueDisplayName, ColumnId columnId, IFromDataSourceLoader loader) {
			var stagingNameLookup = GetStagingNameLookup(loader);
			var displayNameUsages = stagingNameLookup[uniqueDisplayName].ToList();
			return !displayNameUsages.Contains(columnId) || IsClashWithOverrideOrStagingOnlyColumn(displayNameUsages, columnId, loader);
		}

		private static ILookup<DisplayName, ColumnId> GetStagingNameLookup(ILoader loader) {
			return loader.StagingSchema.Columns.ToLookup(x => x.Name.Display, y => y.Id);
		}

		// Once this column owns the name, it still clashes if another staging column with the same
		// name is missing from the source schema or has a name override.
		private static bool IsClashWithOverrideOrStagingOnlyColumn(IReadOnlyList<ColumnId> displayNameUsages, ColumnId columnId, IFromDataSourceLoader loader) {
			return displayNameUsages.Contains(columnId) && displayNameUsages.Where(id => id != columnId).Any(id => loader.SourceSchema[id] == null || HasDisplayOverride(loader, id));
		}

		private static IEnumerable<string> GetNamesSoFarAndStagingNames(ILoader loader, IEnumerable<string> displayNamesSoFar) =>
			displayNamesSoFar.Concat(loader.StagingSchema.Columns.Select(x => x.Name.Display.Value));

		// Trims the candidate before uniquing, so "Name " and "Name" are treated alike.
		private DisplayName GetUniqueColumnDisplayName(HashSet<string> namesSoFar, DisplayName initialDisplayName) {
			return new DisplayName(uniqueNames.MakeUniqueWithSpaces(initialDisplayName.Value.Trim(), namesSoFar));
		}

		private readonly IFriendlyNameGeneratorFactory friendlyNames;
		private readonly IPelvazoSystemColumnsProvider pelvazoSystemColumns;
		private readonly IUniqueNameGenerator uniqueNames;
	}
}
