/*
 * Inspects a serialized SProcessScript and logs an upgrade message when its SQL creates a
 * nonclustered index on a Staging table. The JSON itself is never modified, and only the message
 * logger sees the result.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using ObmeDor.UI.Localization;
using Pelvazo.Serialization;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R01
{
    public class FromV2015P0R22IndexCreatingScriptLoggingUpgrader : IJObjectUpgrader
    {
        public Version FromVersion => LegacyModellerVersion.V2015P0R22;

        public Version ToVersion => LegacyModellerVersion.V2016P0R01;

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // A missing Statement object or a missing statement string means there is nothing to
            // inspect, so the method returns without logging.
            var statement = json.SafeValueAs<JsonObject>("Statement");
            if (statement == null)
            {
                return;
            }

            var sqlStatement = statement.SafeValueAs<string>("Statement");
            if (sqlStatement == null)
            {
                return; 
            }

            // Both substrings must appear, compared ignoring case. For example, "create
            // nonclustered index IX on [staging].[T]" matches, but an index on [dbo]. does not.
            if (sqlStatement.Contains("CREATE NONCLUSTERED INDEX", StringComparison.OrdinalIgnoreCase) 
                && sqlStatement.Contains("ON [Staging].", StringComparison.OrdinalIgnoreCase))
            {
                // The message carries a fixed KbId alongside its localized text.
                logger.Log(new UpgradeMessage(UpgradeMessageText.FromV2015P0R22IndexCreatingScript) { KbId = "217169238" });
            }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SProcessScript, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
