/*
 * A client event that carries notification text, an optional message name and whether duplicates
 * are allowed, which defaults to true.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core {
	[UsedInTypeScript]
	public class NotificationEvent : IClientEvent {
		[CanBeNull]
		public string LocalizedMessageName { get; set; }
		public string Message { get; set; }
		public bool AllowDuplicates { get; set; } = true;
	}
}
