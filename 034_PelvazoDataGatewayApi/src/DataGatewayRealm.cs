/*
 * Builds realm strings of the form "Gateway.<guid>" from a gateway id and parses them back, with a
 * check that never throws and a getter that throws.
 */
using System;

namespace Pelvazo.DataGateway.Api
{
    public static class DataGatewayRealm
    {
        public static bool IsDataGatewayRealm(string realm)
        {
            // A realm with any extra dot gives more than two parts and fails, so "Gateway.x.y" is
            // rejected even before the Guid check.
            var parts = realm.Split('.');
            return
                parts.Length == 2
                && parts[0] == "Gateway"
                && Guid.TryParse(parts[1], out _);
        }

        public static string Create(Guid dataGatewayId)
        {
            return $"Gateway.{dataGatewayId}";
        }

        public static Guid GetGatewayIdFromRealm(string realm)
        {
            var parts = realm.Split('.');
            if (parts.Length == 2
                && parts[0] == "Gateway"
                && Guid.TryParse(parts[1], out var gatewayId))
            {
                return gatewayId;
            }

            // This is reached for any realm that IsDataGatewayRealm would reject.
            throw new ArgumentException("Not a Gateway realm");
        }
    }
}
