/*
 * Moves BulkCopyBatchSize out of the nested ConnectionInfo object and onto the top level of
 * serialized SMsSqlServerWarehouseServer JSON when going from V2015P0R16 to V2015P0R17.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;
using System;
using ObmeDor.Core;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R17;

public class FromV2015P0R16MoveBulkCopyBatchSizeUpgrader : IJObjectUpgrader
{
    public Version FromVersion { get { return LegacyModellerVersion.V2015P0R16; } }
    public Version ToVersion { get { return LegacyModellerVersion.V2015P0R17; } }

    public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        // This stays 0 when there is no ConnectionInfo object, so the top-level property is still
        // written.
        int bulkCopyBatchSize = 0;

        var connectionInfo = json.SafeValueAs<JsonObject>("ConnectionInfo");
        if (connectionInfo != null)
        {
            bulkCopyBatchSize = connectionInfo.SafeValueAs<int>("BulkCopyBatchSize");
            // The value is removed after it is read, so it lives in only one place after the
            // upgrade.
            connectionInfo.Remove("BulkCopyBatchSize");
        }
        
        // This runs whether or not ConnectionInfo was present.
        json.Add("BulkCopyBatchSize", bulkCopyBatchSize);
    }

    public bool CanUpgrade(string qualifiedClassName)
    {
        return qualifiedClassName == "ObmeDor.SerializationModel." +
            "SMsSqlServerWarehouseServer, ObmeDor.SerializationModel";
    }

    public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
    {
        throw new NotImplementedException();
    }
}
