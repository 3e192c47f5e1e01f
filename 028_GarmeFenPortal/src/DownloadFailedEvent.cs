/*
 * Client event sent to a page when a download fails, carrying its failure details.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal;

[UsedInTypeScript]
public class DownloadFailedEvent : IClientEvent
{
    public required IFailureDetails FailureDetails { get; set; }
}
