/*
 * Thrown by Restart when the channel fails to stop within one minute.
 */
using System;

namespace Pelvazo.Wamp
{
	public class ReconnectingChannelFaultedException : Exception
	{

	}
}
