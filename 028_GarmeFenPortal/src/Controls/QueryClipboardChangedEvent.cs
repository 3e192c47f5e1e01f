using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Controls;

/// <summary>
/// Sent to the session's browsers when the query designer's clipboard is filled or emptied (QueryClipboardService);
/// the client reads the clipboard again on it, so the event carries nothing.
/// </summary>
[UsedInTypeScript]
public class QueryClipboardChangedEvent : IClientEvent
{
}
