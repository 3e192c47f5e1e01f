/*
 * Removes a pipeline's extra warehouse key for a fixed column when that column is listed as
 * unmapped in the pipeline's first step, upgrading pipeline JSON from V2016P0R33P1 to V2016P0R34.
 * Upgrade runs the same check-and-remove for each of the two column ids in turn. The checks read
 * only Steps and the removals touch only AdditionalWarehouseKeys, so the order of the two calls
 * does not change the result. CanUpgrade limits this to serialized SPipeline objects, and
 * Downgrade is not supported.
 */
using System;
using System.Linq;
using ObmeDor.Core;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R34
{
    public class FromV2016P0R33P1DataSupplierPipelineKeyColumnsUpgrader
        : IJObjectUpgrader,
            IJObjectUpgradeTransform
    {
        private const string SourceTableColumnId = "Pelvazo_SourceTable 30339DED-6CBF-46CB-B208-FB8D5B154B13";
        private const string DataSourceColumnId = "Pelvazo_DataSource 4CC562CB-6882-4E37-A596-F00AB8821E97";

        public Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R33P1; }
        }

        public Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R34; }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            RemovePipelineKeyIfUnmapped(json, SourceTableColumnId);
            RemovePipelineKeyIfUnmapped(json, DataSourceColumnId);
        }

        private static void RemovePipelineKeyIfUnmapped(JsonObject pipeline, string columnId)
        {
            if (ColumnUnmapped(pipeline, columnId))
            {
                RemoveFromWarehouseKeys(pipeline, columnId);
            }
        }

        /// <summary>
        /// Only the first entry of Steps is inspected, and each object in its
        /// Unmap.UnmappedColumnIds list has its Value compared to the id. First throws when Steps
        /// is empty, so at least one step is required.
        /// </summary>
        private static bool ColumnUnmapped(JsonObject pipeline, string columnId)
        {
            return pipeline.ValueAs<JsonObject>("Steps")
                .ValueAs<JsonArray>("$values").Values<JsonObject>()
                .First()
                .ValueAs<JsonObject>("Unmap")
                .ValueAs<JsonObject>("UnmappedColumnIds")
                .ValueAs<JsonArray>("$values")
                .Values<JsonObject>().Any(
                    c => c.ValueAs<string>("Value") == columnId
                );
        }

        private static void RemoveFromWarehouseKeys(JsonObject pipeline, string columnId)
        {
            // A pipeline without AdditionalWarehouseKeys is left unchanged. Only the first key
            // whose ColumnId.Value matches is removed, so any later duplicate entries for the same
            // column stay.
            var additionalWarehouseKeys = pipeline.SafeValueAs<JsonObject>("AdditionalWarehouseKeys");
            if (additionalWarehouseKeys != null)
            {
                var keys = additionalWarehouseKeys.ValueAs<JsonArray>("$values");
                var key = keys.Values<JsonObject>().FirstOrDefault(
                    k => k.ValueAs<JsonObject>("ColumnId")
                        .ValueAs<string>("Value") == columnId
                );
                if (key != null)
                {
                    keys.Remove(key);
                }
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }
    }
}
