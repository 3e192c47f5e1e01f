/*
 * Makes each selected column of a table loader take its caption and description from the source
 * table again, then passes the staging columns' earlier names to the sanitizer. PerformAction
 * saves the staging names by id before any change. It then clears the name-update options on each
 * selected column's override and writes the source caption, or the name when the caption is null,
 * plus the description, as master translations. ErrorBehavior is Continue.
 */
using System.Linq;
using System.Threading;
using Serilog;

using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public class ClearDisplayAndDescriptionStagingOverridesJob : Job
    {
        private readonly IFromDataSourceTableLoaderColumnNameSanitizer columnNameSanitizer;

        public ClearDisplayAndDescriptionStagingOverridesJob(IPipeline<IFromDataSourceTableLoader> pipeline, IFromDataSourceTableLoaderColumnNameSanitizer columnNameSanitizer)
        {
            this.columnNameSanitizer = columnNameSanitizer;
            Pipeline = pipeline;
        }

        public IPipeline<IFromDataSourceTableLoader> Pipeline { get; }
        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;
        
        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            // The names are saved before the overrides change, so the sanitizer gets the names the
            // columns had at the start. ToDictionary throws if two staging columns share an id.
            var currentColumns = Pipeline.Loader.StagingSchema.Columns.ToDictionary(c => c.Id, c=>c.Name);
            Pipeline.Loader.ColumnSelection.ColumnIds.ForEach(ClearDisplayAndDescriptionStagingOverrides);
            columnNameSanitizer.SanitizeColumnNames(Pipeline, currentColumns);
        }

        private void ClearDisplayAndDescriptionStagingOverrides(ColumnId columnId)
        {
            var overriding = Pipeline.Loader.GetOverride(columnId);
            if (overriding != null)
            {
                overriding.NameUpdateOptions = null;
            }

            // A column missing from the source table is skipped, and its caption and description
            // stay as they were.
            var column = Pipeline.Loader.SourceTableSchema.GetColumn(columnId.Value);
            if (column != null)
            {
                Pipeline.ColumnCaptions.SetMasterTranslation(columnId, column.Caption ?? column.Name);
                Pipeline.ColumnDescriptions.SetMasterTranslation(columnId, column.Description);
            }
        }
    }
}
