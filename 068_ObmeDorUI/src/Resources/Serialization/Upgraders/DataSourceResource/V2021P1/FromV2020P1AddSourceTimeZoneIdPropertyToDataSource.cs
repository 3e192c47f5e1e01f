/*
 * Gives each SDataSource a "SourceTimeZoneId" property during the V2020P1 to V2021P1 step.
 */
using System;

using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2021P1
{
    public class FromV2020P1AddSourceTimeZoneIdPropertyToDataSource : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            // An existing value is kept. Only when the indexer yields null is
            // UseModelTimeZoneParameter.Id stored, so running the step again changes nothing
            // further.
            json["SourceTimeZoneId"] = json["SourceTimeZoneId"] ?? UseModelTimeZoneParameter.Id;
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public Version FromVersion => DataSourceResourceVersion.V2020P1;

        public Version ToVersion => DataSourceResourceVersion.V2021P1;
    }
}
