/*
 * Upgrades the warehouse from V2017P1R02 by handing three fixed table and column pairs, in order,
 * to the injected IFromV2017P1R02TableUpgrader with the database query executor. The pairs match
 * those of the V2017P1R01 step. Failures are not caught, so an error on one table stops the later
 * ones.
 */
using System;
using System.Collections.Generic;
using Serilog;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R03;

public class FromV2017P1R02LoaderDataSourceSettingsUpgrader : IWarehouseUpgrader
{
    private readonly IFromV2017P1R02TableUpgrader _tableUpgrader;

    public FromV2017P1R02LoaderDataSourceSettingsUpgrader(IFromV2017P1R02TableUpgrader tableUpgrader)
    {
        _tableUpgrader = tableUpgrader;
    }

    private static IEnumerable<FromV2017P1R02TableAndColumn> TablesToUpdate
    {
        get
        {
            // Table must already be bracketed and schema-qualified because it is spliced into SQL
            // unchanged; the table upgrader brackets Column itself.
            return new[]
            {
                new FromV2017P1R02TableAndColumn { Table = "[Pelvazo].[PreviewTables]", Column = "LoaderSettings" },
                new FromV2017P1R02TableAndColumn { Table = "[Pelvazo].[DataSourceTimestamps]", Column = "LoaderSettings" },
                new FromV2017P1R02TableAndColumn { Table = "[Pelvazo].[WarehouseTimestamps]", Column = "PipelineSettings" },
            };
        }
    }

    public void Upgrade(IWarehouseUpgraderContext executorContext, ILogger logger)
    {
        foreach (var tableToUpdate in TablesToUpdate)
        {
            _tableUpgrader.Upgrade(
                executorContext.DatabaseQueryExecutor,
                tableToUpdate,
                logger);
        }
    }

    public Version FromVersion
    {
        get { return WarehouseVersion.V2017P1R02; }
    }
}
