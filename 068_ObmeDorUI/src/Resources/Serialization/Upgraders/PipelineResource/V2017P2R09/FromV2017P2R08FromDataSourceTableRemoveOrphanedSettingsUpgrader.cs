/*
 * Removes column selections and override settings of a serialized SFromDataSourceTableLoader whose
 * columns are absent from its SourceSchema, as pipeline resource JSON moves from V2017P2R08 to
 * V2017P2R09. Upgrade collects the source column names once, then filters the ColumnSelection and
 * OverrideSettings lists against them in place. A loader without SourceSchema is left untouched.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R09
{
    using System;
    using global::System.Collections.Generic;
    using global::System.Linq;

    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    internal class FromV2017P2R08FromDataSourceTableRemoveOrphanedSettingsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        /// <summary>
        /// Column ids kept in OverrideSettings even though they never appear in the source schema;
        /// the column selection filter does not use them.
        /// </summary>
        private static readonly string[] SystemColumns =
                                            {
                                                "Pelvazo_Timestamp E5F88284-8623-4C5D-B28A-7E6129346AFE",
                                                "Pelvazo_CreatedTime 8449F7B2-5CA5-4D1D-8DA5-BFEBFB1C5AE3",
                                                "Pelvazo_DataSource 4CC562CB-6882-4E37-A596-F00AB8821E97",
                                                "Pelvazo_SourceTable 30339DED-6CBF-46CB-B208-FB8D5B154B13"
                                            };

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var sourceSchema = json.SafeValueAs<JsonObject>("SourceSchema");

            // Without a source schema there is nothing to compare against, so no entry is treated
            // as orphaned.
            if (sourceSchema == null)
            {
                return;
            }

            var sourceColumns = GetSourceColumns(sourceSchema);

            // Remove orphaned columns selection
            var columnSelection = json.ValueAs<JsonObject>("ColumnSelection").ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values");

            // ToArray snapshots the orphans before any removal, so the array is not changed while
            // the query enumerates it. Example: with source columns Name and City, a selection of
            // Name and Age keeps Name and drops Age.
            foreach (var orphanedColumn in
                        columnSelection
                            .Cast<string>()
                            .Where(c => !sourceColumns.Contains(c))
                            .ToArray())
            {

                columnSelection.Remove(orphanedColumn);
            }

            // Remove orphaned column overrides and override settings
            var overrideSettings = json.ValueAs<JsonObject>("OverrideSettings").ValueAs<JsonObject>("Options").ValueAs<JsonArray>("$values");

            // Calculate the set of columns we want to keep
            var stagingColumns = new HashSet<string>(sourceColumns.Concat(SystemColumns));

            // An override survives only when its ColumnId is a source column name or a listed
            // system column; the rest are gathered first, then removed.
            foreach (var orphanedColumns in
                overrideSettings
                            .Values<JsonObject>()
                            .Where(o => !stagingColumns.Contains(o.ValueAs<string>("ColumnId")))
                            .ToArray())
            {

                overrideSettings.Remove(orphanedColumns);
            }
        }

        /// <summary>
        /// Names come from each column's ColumnName, so selections and overrides must carry that
        /// same name to be kept.
        /// </summary>
        private static HashSet<string> GetSourceColumns(JsonObject sourceSchema)
        {
            return sourceSchema.ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values")
                    .Values<JsonObject>().Select(j => j.ValueAs<string>("ColumnName")).ToHashSet();
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SFromDataSourceTableLoader, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public Version FromVersion => PipelineResourceVersion.V2017P2R08;

        public Version ToVersion => PipelineResourceVersion.V2017P2R09;
    }
}
