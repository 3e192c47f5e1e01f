/*
 * Wraps a DeserializedException as a local exception whose message names the original type and
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace Pelvazo.Wamp;

public class PelvazoWampException : Exception
{
    public PelvazoWampException(DeserializedException innerException)
        : base("A " + innerException.OriginalTypeFullName + " occurred while invoking the WAMP procedure. Message: " + innerException.OriginalMessage, innerException)
    {
    }

    public IEnumerable<DeserializedException> GetInnerExceptions()
    {
        // Cast throws InvalidCastException if any element that Iterate yields is not a
        // DeserializedException.
        return InnerException.Iterate(e => e.InnerException).Cast<DeserializedException>();
    }
}
