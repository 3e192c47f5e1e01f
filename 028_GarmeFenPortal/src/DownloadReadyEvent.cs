/*
 * Client event with no payload signalling that a requested download is ready.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal;

[UsedInTypeScript]
public class DownloadReadyEvent : IClientEvent
{
}
