/*
 * Removes column analytics whose column no longer exists in the pipeline schema when moving from
 * V2017P2R08 to V2017P2R09. For an SPipeline object it collects the Id.Value of every schema
 * column into a set. It then deletes each entry of Analytics.ColumnAnalytics whose ColumnId.Value
 * is not in that set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R09
{
    internal class FromV2017P2R08RemoveOrphanedAnalyticsUpgrader : IJObjectUpgrader
    {
        #region IJObjectUpgradeTransform

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var schema = json.SafeValueAs<JsonObject>("Schema");
            // A pipeline without a Schema is left untouched and its analytics are kept.
            if (schema == null)
                return;

            var pipelineColumns = GetSchemaColumns(schema);
            var columnAnalytics = json.ValueAs<JsonObject>("Analytics").ValueAs<JsonObject>("ColumnAnalytics").ValueAs<JsonArray>("$values");

            // ToArray copies the matches first, so the $values array is not modified while it is
            // being enumerated. For example, with schema columns {a, b} and analytics for a and c,
            // only the entry for c is removed.
            foreach (var columnAnalytic in columnAnalytics.Values<JsonObject>().Where(o => !pipelineColumns.Contains(o.ValueAs<JsonObject>("ColumnId").ValueAs<string>("Value"))).ToArray())
            {
                columnAnalytics.Remove(columnAnalytic);
            }
        }

        private static HashSet<string> GetSchemaColumns(JsonObject schema)
        {
            // Uses a HashSet so each membership test in Upgrade is a constant-time lookup, and
            // repeated column ids collapse into one.
            return schema.ValueAs<JsonObject>("Columns").ValueAs<JsonArray>("$values").Values<JsonObject>().Select(j => j.ValueAs<JsonObject>("Id").ValueAs<string>("Value")).ToHashSet();
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SPipeline, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IJObjectUpgrader

        public Version FromVersion
        {
            get { return PipelineResourceVersion.V2017P2R08; }
        }

        public Version ToVersion
        {
            get { return PipelineResourceVersion.V2017P2R09; }
        }

        #endregion
    }
}
