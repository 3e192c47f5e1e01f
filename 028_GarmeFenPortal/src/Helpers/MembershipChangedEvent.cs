/*
 * Bus event type broadcast to signal that membership data changed.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers;

public interface IMembershipChangedEvent : IBusEvent;

public class MembershipChangedEvent : IMembershipChangedEvent;
