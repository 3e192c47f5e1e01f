/*
 * Writes generated, sanitized column names into a pipeline. For each column the generator returns,
 * it stores the new name as a loader column override. It then asks the updater to carry the change
 * through the pipeline. The override is set first, so it is already in place when the updater runs
 * for that column.
 */
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines {
	internal class SourceColumnNameSanitizer : ISourceColumnNameSanitizer {
		public SourceColumnNameSanitizer(ISourceColumnNameSanitizedNameGenerator sourceColumnNameSanitizedNameGenerator, IChangeColumnNameUpdater changeColumnNameUpdater) {
			nameGenerator = sourceColumnNameSanitizedNameGenerator;
			updater = changeColumnNameUpdater;
		}

		public void EnsureColumnNamesValidAndUnique(IPipeline<IFromDataSourceLoader> pipeline) {
			var sanitizedColumns = nameGenerator.GenerateSanitizedColumnNames(pipeline.Loader);
			foreach (var columnName in sanitizedColumns) {
				OverrideDatabaseObjectName(pipeline, columnName.Value, columnName.Key);
			}
		}

		/// <summary>
		/// The new options object sets only NameUpdateOptions, taken from the generated name.
		/// </summary>
		private void OverrideDatabaseObjectName(IPipeline<IFromDataSourceLoader> pipeline, IDatabaseObjectName nameOverride, ColumnId columnId) {
			var update = new LoaderColumnUpdateOptions {NameUpdateOptions = nameOverride};
			pipeline.Loader.SetOverride(columnId, update);
			updater.UpdateColumnNameInPipeline(pipeline, columnId);
		}

		private readonly ISourceColumnNameSanitizedNameGenerator nameGenerator;
		private readonly IChangeColumnNameUpdater updater;
	}
}
