/*
 * Supplies the warehouse upgrade pipeline: CreateUpgrader pairs a sequence of step upgraders with
 * WarehouseVersions.OrderedVersions and passes both to a new CompositeWarehouseUpgrader. The step
 * list is a static iterator property, so no upgrader object is built until the composite
 * enumerates it, and each enumeration constructs a fresh set. Steps are yielded in the order
 * written, which the list's own note marks as deliberate. Some steps are small object graphs
 * assembled from inner parts. No state is kept between calls.
 */
using System.Collections.Generic;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2015P0R01;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2015P0R02;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2015P0R03;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R01;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R02;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R03;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R04;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R05;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R06;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P0R07;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P1R01;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2016P1R02;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R01;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R02;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P1R03;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P2;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P3;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P4;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2017P5;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2018P1;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2018P2;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2018P3;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2018P4;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2018P5;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P1;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P2;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P3;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P4;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P5;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P6;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P7;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P8;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2019P9;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2020P1;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2021P1;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2022P1;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2022P2;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2023P1;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2023P2;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2024P1;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2024P2;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2024P3;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2024P4;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2025P1;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2025P2;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2025P3;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2025P4;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2025P5;
using ObmeDor.Warehouse.MsSqlServer.Upgraders.V2026P1;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders
{
    /// <summary>
    /// Has no fields, so every CreateUpgrader call is independent and returns its own composite.
    /// </summary>
    public class WarehouseUpgraderProvider
    {
        /// <summary>
        /// Hands over the Upgraders property itself rather than a materialized list, so the
        /// composite receives a lazy sequence; enumerating it twice would construct two separate
        /// sets of upgrader instances.
        /// </summary>
        public ICompositeWarehouseUpgrader CreateUpgrader()
        {
            return new CompositeWarehouseUpgrader(Upgraders, WarehouseVersions.OrderedVersions);
        }

        /// <summary>
        /// As an iterator, this body runs again from the top on every enumeration and yields newly
        /// constructed objects each time, never cached ones.
        /// </summary>
        private static IEnumerable<IWarehouseUpgrader> Upgraders
        {
            get
            {
                // Note that these are in order.

                yield return new FromV2015P0R01TimestampsTablesUpgrader();
                yield return new FromV2015P0R02TimestampsTablesUpgrader();
                yield return new FromV2015P0R03TimestampsTablesUpgrader();
                // The R04 step follows the three R01–R03 timestamp steps, and its name points at
                // published staging tables rather than timestamp tables.
                yield return new FromV2015P0R04PublishedStagingTablesUpgrader();
                yield return new FromV2016P0R01WarehouseTimestampsTablesUpgrader();
                yield return new FromV2016P0R02PublishTablesRepositoryTimestampUpgrader();
                yield return new FromV2016P0R03TimestampsTablesUpgrader();
                yield return new FromV2016P0R04DependencyHashesToJsonUpgrader();
                yield return new FromV2016P0R05WarehouseSchemasUpgrader();
                yield return new FromV2016P0R06ClrAssemblyUpgrader();
                yield return new FromV2016P0R07TimeZoneFunctionUpgrader();
                yield return new FromV2016P1R01StagingTableUpgrader();

                yield return new FromV2016P1R02TimestampsTableSummariesUpgrader();
                // Built as a chain: the data-source-settings upgrader receives a table upgrader,
                // which itself receives a judge and a transform; the inner objects are created
                // first, and the whole chain is rebuilt on each enumeration.
                yield return
                    new FromV2017P1R01DataSourceSettingsUpgrader(
                        new FromV2017P1R01TableUpgrader(
                            new FromV2017P1R01CanUpgradeJudge(),
                            new FromV2017P1R01UpgradeTransform()));
                // The same outer loader type is yielded twice in a row, each instance wrapping a
                // different inner summary upgrader; the one wrapping the data-supplier summary
                // comes first.
                yield return
                    new FromV2017P1R02LoaderDataSourceSettingsUpgrader(
                        new FromV2017P1R02DataSupplierSummaryUpgrader());
                // This second loader instance is separate from the previous one and differs only
                // in its inner table-loader summary upgrader.
                yield return
                    new FromV2017P1R02LoaderDataSourceSettingsUpgrader(
                        new FromV2017P1R02TableLoaderSummaryUpgrader());
                yield return new FromV2017P1R03AddSupportingSchema();
                yield return new FromV2017P2ContainedDatabaseUpgrader();
                yield return new FromV2017P3MultiUserUpgrader();
                yield return new FromV2017P4PublishedRolesTableUpgrader();
                yield return new FromV2017P5AddHistorySchemaUpgrader();
                // Two steps share the V2017P5 prefix; the schema step is yielded before this file
                // group step.
                yield return new FromV2017P5AddHistoryFileGroupUpgrader();
                yield return new FromV2018P2AddHistoryTablesUpgrader();
                yield return new FromV2018P3AddSchemaHistoryColumnUpgrader();
                yield return new FromV2018P4MoveSchemaHistoryToExtendedPropertiesUpgrader();
                // Both V2018P5P1 steps are yielded here, with removal of repository primary keys
                // placed before the index prefix rename.
                yield return new FromV2018P5P1RemoveRepositoryPrimaryKeysUpgrader();
                yield return new FromV2018P5P1RenameIndexPrefixUpgrader();
                yield return new FromV2019P1ForceRepublishUpgrader();
                yield return new FromV2019P2AddVirtualTableIdColumnUpgrader();
                // Setting repository primary keys is yielded three steps after their removal in
                // V2018P5P1.
                yield return new FromV2019P3SetRepositoryPrimaryKeysUpgrader();
                yield return new FromV2019P4ChangePipelinePublishedStagingTablesKeySizeUpgrader();
                yield return new FromV2019P5PublishedRolesTableUpgrader();
                yield return new FromV2019P6WarehouseProcessTimestampsTableUpgrader();
                yield return new FromV2019P7WarehouseTimeFunctionsUpgrader();
                yield return new FromV2019P8AddSnapshotsSchemaUpgrader();
                yield return new FromV2019P9AddODataPublishedSchemaUpgrader();
                yield return new FromV2020P1TimeZoneToTimeZoneHandlesMinimumDate();
                yield return new FromV2021P1PreviewSizeColumnUpgrader();
                yield return new FromV2022P1AddMigratedWithWarningsColumnUpgrader();
                yield return new FromV2022P2AddMaterializedRangeColumns();
                yield return new FromV2023P1FixMaterializedRangeColumns();
                yield return new FromV2023P2AddRestSchemaUpgrader();
                yield return new FromV2024P1AddPublishedRestTables();
                yield return new FromV2024P2IncreaseSerializedRestSummarySize();
                yield return new FromV2024P3AddDeletesCapturedTo();
                yield return new FromV2024P4AddWarehouseIncrementalLoadTables();
                yield return new FromV2025P1AddStagingIncrementalLoadTables();
                yield return new FromV2025P2AddWarehouseIncrementalLoadColumns();
                // Two V2025P4 steps follow V2025P2 directly, and the schema step is yielded before
                // the tables step.
                yield return new FromV2025P4AddForecastsSchema();
                yield return new FromV2025P4AddPublishedForecastsTables();
                // The V2025P5 rename step is the last item in the sequence.
                yield return new FromV2025P5RenamePublishedForecastsTables();
            }
        }
    }
}
