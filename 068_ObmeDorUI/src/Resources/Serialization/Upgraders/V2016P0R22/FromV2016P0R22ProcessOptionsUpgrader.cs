/*
 * Adds the ProcessDataLoadType field to serialized SProcessOptions during the R21 to R22 step,
 * deriving it from the older FullLoadData flag.
 */
using System;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R22
{
    public class FromV2016P0R22ProcessOptionsUpgrader :
        IJObjectUpgrader
    {
        public Version FromVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R21;
            }
        }

        public Version ToVersion
        {
            get
            {
                return LegacyModellerVersion.V2016P0R22;
            }
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // FullLoadData true gives "FullRefresh", and false gives "Default". The old flag stays
            // in the JSON untouched, with the new field added beside it.
            string dataLoadType = json.SafeValueAs<bool>("FullLoadData") ? "FullRefresh" : "Default";
            json.Add("ProcessDataLoadType", dataLoadType);
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SProcessOptions, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }
    }
}
