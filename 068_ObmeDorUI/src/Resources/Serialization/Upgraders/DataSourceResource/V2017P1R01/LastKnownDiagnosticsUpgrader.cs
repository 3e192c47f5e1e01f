/*
 * Adds an empty diagnostics list to serialized data source objects moving to V2017P1R01 and leaves
 * any existing list untouched. The added object uses the two-key collection shape found in this
 * JSON: a $type naming a generic list of SDiagnostic, and an empty $values array. Downgrade is not
 * supported.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R01
{
    using System;
    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.TypeInfo;
    using Pelvazo.Serialization;

    public class LastKnownDiagnosticsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private const string LastKnownDiagnostics = "LastKnownDiagnostics";

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // The early return makes a second run a no-op; without it, Add would be asked to
            // insert a key that is already present.
            if (json.ContainsKey(LastKnownDiagnostics)) return;

            json.Add(LastKnownDiagnostics,
                     new JsonObject
                     {
                         ["$type"] = "System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SDiagnostic, ObmeDor.SerializationModel]], mscorlib",
                         ["$values"] = new JsonArray()
                     });
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotSupportedException();
        }

        public Version FromVersion => DataSourceResourceVersion.V2016P1R08;
        public Version ToVersion => DataSourceResourceVersion.V2017P1R01;
    }
}
