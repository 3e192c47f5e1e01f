/*
 * Defines message kinds and the record the bus carries: payload, kind, the type names it matches,
 * and an optional request id.
 */
using System;
using System.Collections.Generic;

namespace Pelvazo.ServiceBus.Reactive;

public enum MessageKind
{
    Event,
    Command,
    Request,
    Response
}

public class MessageRecord
{
    public Guid? RequestId { get; set; }
    public MessageKind Kind { get; set; }
    public required ICollection<string> MessageTypes { get; set; }
    public required object Message { get; set; }
}
