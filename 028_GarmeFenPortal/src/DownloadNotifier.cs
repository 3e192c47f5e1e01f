/*
 * Reports download outcomes to the single client page identified by the injected page key.
 * Completion sends a ready event; failure sends a failed event with details derived from the
 * exception.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal;

[InstancePerDependency]
public class DownloadNotifier : DownloadNotifierBase
{
    private readonly IClientMessageSender _messageSender;

    private readonly Pelvazo.Web.Core.PageKey _pageKey;

    public DownloadNotifier(IClientMessageSender messageSender, Pelvazo.Web.Core.PageKey pageKey)
    {
        _messageSender = messageSender;
        _pageKey = pageKey;
    }

    public override void Completed() => _messageSender.SendEventToPage(_pageKey, new DownloadReadyEvent());

    public override void Failed(Exception exception) => _messageSender.SendEventToPage(_pageKey, new DownloadFailedEvent {FailureDetails = GetFailureDetails(exception)});
}
