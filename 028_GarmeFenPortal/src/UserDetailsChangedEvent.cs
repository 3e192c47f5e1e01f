/*
 * Client event with no payload signalling that a user's details changed.
 */
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal;

public class UserDetailsChangedEvent : IClientEvent;
