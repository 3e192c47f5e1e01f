/*
 * Refreshes a pipeline's description and display name from source table descriptions read from a
 * data source. The descriptions for all the given tables are read once, on the first Update call,
 * and later calls share that same task. The read uses this instance's own cancellation source,
 * which Dispose cancels. UpdatePipeline copies a non-null description and, when present, a label
 * into the pipeline, and keeps the name's original database.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Localization;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.Relational;
using ObmeDor.DataSource.Schema;
using Pelvazo.Text;
using Pelvazo.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [Pelvazo.Attributes.NoAutomaticRegistration]
    public class PipelineNameAndDescriptionsUpdater : IDisposable
    {
        private readonly Lazy<Task<SourceTableDescriptionCollection>> _sourceTableDescriptions;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public PipelineNameAndDescriptionsUpdater(
            IConfiguredDataSource dataSource,
            IReadOnlyList<VirtualTableId> tableIds,
            ISourceTableDescriptionsProvider sourceTableDescriptionsProvider)
        {
            // Lazy built from a factory alone is thread-safe by default, so concurrent first calls
            // to Update still start only one read.
            _sourceTableDescriptions = new Lazy<Task<SourceTableDescriptionCollection>>(
                () => GetTableDescriptions(sourceTableDescriptionsProvider, dataSource, tableIds));
        }

        private async Task<SourceTableDescriptionCollection> GetTableDescriptions(ISourceTableDescriptionsProvider sourceTableDescriptionsProvider, IConfiguredDataSource dataSource, IReadOnlyList<VirtualTableId> tableIds)
        {
            return new SourceTableDescriptionCollection(await sourceTableDescriptionsProvider.ReadTableDescriptions(
                dataSource,
                tableIds,
                _cancellationTokenSource.Token).ConfigureAwait(false));
        }

        public async Task Update(IPipeline pipeline, VirtualTableId virtualTableId, CancellationToken cancellationToken)
        {
            var tableDescriptions = await _sourceTableDescriptions.Value.SoftCancel(cancellationToken).ConfigureAwait(false);
            // A table that is missing from the read descriptions leaves the pipeline untouched.
            if (tableDescriptions.Contains(virtualTableId))
            {
                UpdatePipeline(pipeline, tableDescriptions[virtualTableId]);
            }
        }

        private static void UpdatePipeline(IPipeline pipeline, SourceTableDescription description)
        {
            // A null source description keeps the current one, and the value is only set when it
            // actually differs.
            if (description.Description != null && pipeline.Description.DefaultCultureValue != description.Description)
            {
                pipeline.Description.SetDefaultCultureValue(description.Description);
            }

            var originalDatabase = pipeline.Name.Database;
            // A null or empty label falls back to the current default-culture display text, so the
            // name is rebuilt with unchanged text.
            var newTableName = pipeline.Name.CloneAndSet(new LocalizableString(description.Label.IsNullOrEmpty()
                ? pipeline.Name.Display.DefaultCultureValue
                : description.Label));
            // If the cloned name ends up with a different database, the original database is put
            // back, so only the display text changes.
            if (newTableName.Database != originalDatabase)
                newTableName = newTableName.CloneAndUpdate(new DatabaseObjectNameUpdateOptions
                {
                    DatabaseOptions = DatabaseNameUpdateOptions.CreateForDatabase(originalDatabase),
                });
            pipeline.Name = newTableName;
        }

        public void Dispose()
        {
            // Cancel comes before Dispose, so a description read still running on this token is
            // cancelled before the source is released.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
        }
    }
}
