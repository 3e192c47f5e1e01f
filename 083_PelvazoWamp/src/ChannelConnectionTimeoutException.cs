/*
 * Signals that a WAMP channel failed to open within the allowed timeout.
 */
using System;
namespace Pelvazo.Wamp
{
    public class ChannelConnectionTimeoutException : Exception
    {
        public ChannelConnectionTimeoutException()
            : base("The wamp channel did not connect within the required time")
        { }
    }
}
