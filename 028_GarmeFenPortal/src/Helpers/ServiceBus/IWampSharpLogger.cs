/*
 * Logging call shaped for WampSharp: a message function, an optional exception and format
 * parameters, returning a bool.
 */
using System;
using WampSharp.Logging;

namespace GarmeFen.Portal.Helpers.ServiceBus;

public interface IWampSharpLogger
{
    bool Log(LogLevel logLevel, Func<string> messageFunc, Exception? exception = null, params object?[] formatParameters);
}
