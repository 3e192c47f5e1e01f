/*
 * Rewrites the serialized type name of SQL dialect settings held inside a stored data source
 * record, as the V2015P0R2 to V2015P0R3 step in a chain of JSON upgraders. CanUpgrade limits it to
 * SDataSource objects. Upgrade edits the passed JsonObject in place and returns early, with
 * nothing changed, when any expected level of nesting is absent.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R2
{
    public class FromV2015P0R2DataSourceSettingsUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public global::System.Version FromVersion
        {
            get
            {
                return LegacyModellerVersion.V2015P0R2;
            }
        }

        public global::System.Version ToVersion
        {
            get
            {
                return LegacyModellerVersion.V2015P0R3;
            }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // Each level of nesting is read with an "as" cast, so a missing or differently typed
            // TypeProperties, Properties or $values node ends the method without error.
            JsonObject typeProperties = json["TypeProperties"] as JsonObject;
            if (typeProperties == null)
                return;
            JsonObject properties = typeProperties["Properties"] as JsonObject;
            if (properties == null)
                return;
            JsonArray jsonArray = properties["$values"] as JsonArray;
            if (jsonArray == null)
                return;
            // Entries that are not objects, or whose Value is not an object, are skipped.
            foreach (object setting in (List<object>)jsonArray)
            {
                JsonObject settingObject = setting as JsonObject;
                if (settingObject != null)
                {
                    JsonObject settingValue = settingObject["Value"] as JsonObject;
                    if (settingValue != null)
                    {
                        string typeName = settingValue.ValueAs<string>("$type");
                        // Only an exact match on the full assembly-qualified name is replaced, so
                        // an entry that already carries the new name is left as it is and running
                        // the step twice changes nothing.
                        if (typeName == "ObmeDor.SqlCommon.SqlDialectInformation, ObmeDor.SqlCommon")
                            settingValue["$type"] = "ObmeDor.DataSource.Ado.Serialization.SSqlDialectInformation, ObmeDor.DataSource.Ado";
                    }
                }
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new global::System.NotImplementedException();
        }
    }
}
