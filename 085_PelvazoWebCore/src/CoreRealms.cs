/*
 * String constants that name two realms, one for the service bus and one for logging.
 */
using Pelvazo.Attributes;

using Pelvazo.Time;

namespace Pelvazo.Web.Core
{
    public static class CoreRealms
    {
        public const string ServiceBus = "servicebus";
        public const string Logging = "logging";
    }  
}
