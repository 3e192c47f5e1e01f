/*
 * Rewrites the stored XML of every resource whose type derives from Blob once the database is at
 * version 75, first in the Resource table and then in ResourceHistory. Each pass reads the
 * matching row ids up front. It then loads, converts and updates rows one at a time through a
 * shared ExcelBlobXmlMigrator, writing both the migrated XML and its queryable properties XML. A
 * failing row is logged and counted but does not stop the pass, while a failure outside the
 * per-row code ends the tracing activity with an error and propagates.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using System.Data.Linq;
using Serilog;
using Serilog.Events;
using SerilogTracing;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Logging;
using Pelvazo.Threading;

namespace GarmeFen.Core.Persistence.Sql.Upgraders;

/// <summary>
/// Registered as a single shared instance, exposed only through ISystemUpgrader.
/// </summary>
[SingleInstance(As = new[] { typeof(ISystemUpgrader) })]
public class MigrateExcelBlobToTableUpgrader : ISystemUpgrader
{
    public MigrateExcelBlobToTableUpgrader(
        ZentaRelConnector connector,
        IBlobStore blobStore,
        IResourceTypeInfoManager resourceTypeInfoManager,
        ILogger logger)
    {
        _connector = connector;
        _blobStore = blobStore;
        _resourceTypeInfoManager = resourceTypeInfoManager;
        _logger = logger;
    }

    #region ISystemUpgrader

    public int FromDatabaseVersion => 75;

    public void Upgrade()
    {
        // Names of every type deriving from Blob; rows are selected by comparing their
        // ResourceType against these names.
        var blobTableBackedTypes = _resourceTypeInfoManager
            .DerivedTypes(typeof(Blob))
            .Select(t => t.Name)
            .ToArray();

        // The activity carries the upgrader name and the type list, and it receives both migrated
        // counts as properties when both passes finish.
        using var activity = _logger
            .ForContext("Upgrader", nameof(MigrateExcelBlobToTableUpgrader))
            .ForContext("BlobTypes", blobTableBackedTypes)
            .StartActivity("Migrating Blob based resources");

        try
        {
            var xmlMigrator = new ExcelBlobXmlMigrator(_blobStore, _logger);

            var resourcesMigrated = MigrateResourceTable(xmlMigrator, blobTableBackedTypes);
            var historyMigrated = MigrateResourceHistoryTable(xmlMigrator, blobTableBackedTypes);

            activity.AddProperty("ResourcesMigrated", resourcesMigrated);
            activity.AddProperty("HistoryMigrated", historyMigrated);
        }
        catch (Exception ex)
        {
            // Only exceptions that escape a pass reach this point, such as a failed id query,
            // because per-row failures are caught inside each pass; the rethrow lets the caller
            // see that the upgrade failed.
            activity.Complete(LogEventLevel.Error, ex);
            throw;
        }
    }

    #endregion

    private int MigrateResourceTable(ExcelBlobXmlMigrator xmlMigrator, string[] blobTableBackedTypes)
    {
        _logger.Information("Migrating blob resources in Resource table");
        using var context = _connector.FetchContext();

        // The ids are materialized first so that the loop can issue its own queries and updates on
        // the same context while it iterates.
        var resourceIds = context.Resources
            .Where(r => blobTableBackedTypes.Contains(r.ResourceType))
            .Select(r => r.ResourceId)
            .ToArray();

        var migratedCount = 0;
        var skippedCount = 0;
        var errorCount = 0;

        foreach (var resourceId in resourceIds)
        {
            var result = MigrateResourceById(resourceId);
            // MigrationResult.Deleted has no case, so a row removed after the id query is counted
            // nowhere, and Total can then exceed the sum of the three counts.
            switch (result)
            {
                case MigrationResult.Migrated:
                    migratedCount++;
                    break;
                case MigrationResult.Skipped:
                    skippedCount++;
                    break;
                case MigrationResult.Error:
                    errorCount++;
                    break;
            }    
        }

        // Keep to a separate method to minimize scope of captured vars
        MigrationResult MigrateResourceById(Guid resourceId)
        {
            try
            {
                var resourceTable = context.Resources;
                // Projects only the needed columns and loads just this row, so each iteration
                // fetches the XML of a single resource.
                var resource = resourceTable
                    .Select(r => new { r.ResourceId, r.ResourceName, r.ResourceType, r.ResourceXml })
                    .FirstOrDefault(r => r.ResourceId == resourceId);

                // The row may have been deleted since the id list was read; that case is reported
                // as Deleted rather than as an error.
                if (resource is null)
                    return MigrationResult.Deleted;

                var resourceIdentifier = new ResourceIdentifier(resource.ResourceId, resource.ResourceName, resource.ResourceType);
                // When TryMigrate returns false, the row is not updated and is counted as skipped.
                if (xmlMigrator.TryMigrate(resource.ResourceXml, resourceIdentifier, out var migratedXml, out var queryableXml))
                {
                    // ExecuteCommand sends the {0}, {1} and {2} placeholders as command
                    // parameters, so the XML text is not spliced into the SQL.
                    context.ExecuteCommand(
                        "UPDATE Resource SET ResourceXml = {0}, ResourceProperties = {1} WHERE ResourceId = {2}",
                        migratedXml, queryableXml, resource.ResourceId);
                    return MigrationResult.Migrated;
                }

                return MigrationResult.Skipped;
            }
            catch (Exception ex)
            {
                // Catching here keeps one bad row from aborting the rest of the table.
                _logger.Error(ex, "Failed to migrate resource {ResourceId}", resourceId);
                return MigrationResult.Error;
            }
        }

        var summaryLogger = _logger
            .ForContext("MigratedCount", migratedCount)
            .ForContext("SkippedCount", skippedCount)
            .ForContext("ErrorCount", errorCount)
            .ForContext("Total", resourceIds.Length);

        if (errorCount > 0)
            summaryLogger.Warning("Resource table migration completed with errors");
        else
            summaryLogger.Information("Resource table migration complete");

        // Only the migrated count is returned; the skipped and error counts go to the summary log.
        return migratedCount;
    }

    private int MigrateResourceHistoryTable(ExcelBlobXmlMigrator xmlMigrator, string[] blobTableBackedTypes)
    {
        _logger.Information("Migrating blob entries in ResourceHistory table");
        using var context = _connector.FetchContext();


        // The inner join keeps only history rows whose resource still exists in Resource with a
        // blob type, and the ordering makes the pass walk them in ascending id order.
        var historyIds = context.ResourceHistories
            .Join(
                context.Resources.Where(r => blobTableBackedTypes.Contains(r.ResourceType)),
                history => history.ResourceId,
                resource => resource.ResourceId,
                (history, _) => history)
            .OrderBy(h => h.ResourceHistoryId)
            .Select(h => h.ResourceHistoryId)
            .ToArray();

        var migratedCount = 0;
        var skippedCount = 0;
        var errorCount = 0;

        foreach (var historyId in historyIds)
        {
            var result = MigrateHistoryById(historyId);
            switch (result)
            {
                case MigrationResult.Migrated:
                    migratedCount++;
                    break;
                case MigrationResult.Skipped:
                    skippedCount++;
                    break;
                case MigrationResult.Error:
                    errorCount++;
                    break;
            }
        }

        // Keep to a separate method to minimize scope of captured vars
        MigrationResult MigrateHistoryById(int historyId)
        {
            try
            {
                var resourceHistoryTable = context.ResourceHistories;
                // First throws if the entry vanished after the id query, so, unlike in the
                // Resource pass, that case is caught and counted as an error.
                var history = resourceHistoryTable
                    .Select(h => new { h.ResourceHistoryId, h.ResourceId, h.XmlSnapshot, h.SavedTime })
                    .First(h => h.ResourceHistoryId == historyId);

                // History rows have no stored name, so a label is built from the owning resource
                // id for log output.
                var resourceIdentifier = new ResourceHistoryIdentifier(
                    history.ResourceHistoryId, 
                    history.ResourceId,
                    $"History of {history.ResourceId}");
                if (xmlMigrator.TryMigrate(history.XmlSnapshot, resourceIdentifier, out var migratedXml, out var queryableXml))
                {
                    context.ExecuteCommand(
                        "UPDATE ResourceHistory SET XmlSnapshot = {0}, ResourceProperties = {1} WHERE ResourceHistoryId = {2}",
                        migratedXml, queryableXml, history.ResourceHistoryId);
                    return MigrationResult.Migrated;
                }

                return MigrationResult.Skipped;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to migrate ResourceHistory entry {HistoryId}", historyId);
                return MigrationResult.Error;
            }
        }

        var summaryLogger = _logger
            .ForContext("MigratedCount", migratedCount)
            .ForContext("SkippedCount", skippedCount)
            .ForContext("ErrorCount", errorCount);

        if (errorCount > 0)
            summaryLogger.Warning("ResourceHistory migration completed with errors");
        else
            summaryLogger.Information("ResourceHistory migration complete");

        return migratedCount;
    }

    #region Log Content

    // Gives the migrator structured log content for a resource: its name, plus its id and type as
    // named values.
    private record ResourceIdentifier(
        Guid ResourceId,
        string Name,
        string ResourceType
    ) : ILoggable
    {
        public LogContent GetLogContent()
        {
            return new LogContent(Name)
            {
                { "Id", ResourceId },
                { "Type", ResourceType }
            };
        }
    }

    // Same for history entries; Id holds the owning resource id and HistoryId holds the row's own
    // key.
    private record ResourceHistoryIdentifier(
        int HistoryId,
        Guid ResourceId,
        string Name
    ) : ILoggable
    {
        public LogContent GetLogContent()
        {
            return new LogContent(Name)
            {
                { "Id", ResourceId },
                { "HistoryId", HistoryId }
            };
        }
    }

    #endregion

    #region Fields

    private ZentaRelConnector _connector;
    private IBlobStore _blobStore;
    private IResourceTypeInfoManager _resourceTypeInfoManager;
    private ILogger _logger;

    #endregion
}
