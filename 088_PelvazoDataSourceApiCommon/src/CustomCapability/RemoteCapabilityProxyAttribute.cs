using System;

namespace Pelvazo.DataSource.Api.CustomCapability
{
    /// <summary>
    /// Marks a capability interface that the host implements and the data-source process calls,
    /// the reverse of the usual direction.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class RemoteCapabilityProxyAttribute : Attribute
    {
    }
}
