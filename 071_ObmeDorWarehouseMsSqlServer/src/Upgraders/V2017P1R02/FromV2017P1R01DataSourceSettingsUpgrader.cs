/*
 * Upgrades the warehouse from V2017P1R01 by handing three fixed table and column pairs, in order,
 * to the injected table upgrader with the database query executor. The pairs are
 * PreviewTables.LoaderSettings, DataSourceTimestamps.LoaderSettings and
 * WarehouseTimestamps.PipelineSettings. Nothing is caught here, so a failure on one table leaves
 * the later ones unprocessed.
 */
using System;
using System.Collections.Generic;
using Serilog;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R02;

public class FromV2017P1R01DataSourceSettingsUpgrader : IWarehouseUpgrader
{
    private readonly IFromV2017P1R01TableUpgrader _tableUpgrader;

    public FromV2017P1R01DataSourceSettingsUpgrader(IFromV2017P1R01TableUpgrader tableUpgrader)
    {
        _tableUpgrader = tableUpgrader;
    }

    private static IEnumerable<FromV2017P1R01TableAndColumn> FromV2017P1R01TablesToUpdate
    {
        get
        {
            // Table holds a bracketed, schema-qualified name that is spliced into SQL as written.
            // Column is unbracketed because the table upgrader adds the brackets.
            return new[]
            {
                new FromV2017P1R01TableAndColumn { Table = "[Pelvazo].[PreviewTables]", Column = "LoaderSettings" },
                new FromV2017P1R01TableAndColumn { Table = "[Pelvazo].[DataSourceTimestamps]", Column = "LoaderSettings" },
                new FromV2017P1R01TableAndColumn { Table = "[Pelvazo].[WarehouseTimestamps]", Column = "PipelineSettings" },
            };
        }
    }

    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        foreach (var tableToUpdate in FromV2017P1R01TablesToUpdate)
        {
            _tableUpgrader.Upgrade(
                executorContext.DatabaseQueryExecutor,
                tableToUpdate,
                logger);
        }
    }

    public Version FromVersion
    {
        get { return WarehouseVersion.V2017P1R01; }
    }
}
