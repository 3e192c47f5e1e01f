/*
 * Plain data holder pairing a machine name with an installation id.
 */
using System;

namespace Pelvazo.DataGateway.Api
{
    public class GatewayStatus
    {
        public string MachineName;
        public Guid InstallationId;
    }
}
