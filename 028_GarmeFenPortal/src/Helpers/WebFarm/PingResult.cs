using Pelvazo.Attributes;

namespace GarmeFen.Portal.Helpers.WebFarm
{
    /// <summary>
    /// The outcome of pinging an inactive web farm node, as the client shows it: the ping's
    /// System.Net.NetworkInformation.IPStatus under the same values (WebFarmHealthCheckService casts one to the other).
    /// </summary>
    [UsedInTypeScript]
    public enum PingResult
    {
        Unknown = -1,
        Success = 0,
        DestinationNetworkUnreachable = 11002,
        DestinationHostUnreachable = 11003,
        DestinationProtocolUnreachable = 11004,
        DestinationPortUnreachable = 11005,
        NoResources = 11006,
        BadOption = 11007,
        HardwareError = 11008,
        PacketTooBig = 11009,
        TimedOut = 11010,
        BadRoute = 11012,
        TtlExpired = 11013,
        TtlReassemblyTimeExceeded = 11014,
        ParameterProblem = 11015,
        SourceQuench = 11016,
        BadDestination = 11018,
        DestinationUnreachable = 11040,
        TimeExceeded = 11041,
        BadHeader = 11042,
        UnrecognizedNextHeader = 11043,
        IcmpError = 11044,
        DestinationScopeMismatch = 11045,
    }
}
