/*
 * Wraps a router connection failure, prefixing the inner message and keeping the cause as
 * InnerException.
 */
using System;
namespace Pelvazo.Wamp
{
    public class ChannelConnectionException : Exception
    {
        public ChannelConnectionException(Exception ex)
            : base($"Unable to establish a connection to the router: {ex.Message}", ex)
        { }
    }
}
