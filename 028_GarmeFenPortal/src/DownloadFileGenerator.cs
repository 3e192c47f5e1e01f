/*
 * Produces a downloadable file for a resource. It picks a format-specific generator for the
 * resource and the current user, and records the export as a timed activity in the user action
 * log. It then builds the file and notifies the client that the download completed.
 */
using Pelvazo.ActivityLogging;
using GarmeFen.Core.Logging;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers.Attachments;
using GarmeFen.Resources;
using Pelvazo.Web.Core;
using GarmeFen.Portal.Helpers;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal;

[InstancePerDependency]
public class DownloadFileGenerator : IDownloadFileGenerator
{
    private readonly IUserActionLogger _userActionLogger;
    private readonly IResourceAttachmentDispatcher _attachmentDispatcher;
    private readonly IDownloadNotifier _downloadNotifier;
    private readonly IUserProvider _userProvider;

    public DownloadFileGenerator(IUserActionLogger userActionLogger, IResourceAttachmentDispatcher attachmentDispatcher, IDownloadNotifier downloadNotifier, IUserProvider userProvider)
    {
        _userActionLogger = userActionLogger;
        _attachmentDispatcher = attachmentDispatcher;
        _downloadNotifier = downloadNotifier;
        _userProvider = userProvider;
    }

    public IFile CreateFile(FileFormat fileFormat, Resource resource)
    {
        var generator = _attachmentDispatcher.GetSpecificGenerator(resource, fileFormat, _userProvider.User);
        // The activity may be null. It is disposed in the finally block, so the timing ends even
        // when the generator throws.
        ITimedActivity? activity = _userActionLogger.Export(resource, generator.Format.ToString());
        try
        {
            var attachment = generator.Create(resource);
            // This is reached only when Create returns; if Create throws, the exception propagates
            // and no failure notification is sent from here.
            _downloadNotifier.Completed();
            return attachment;
        }
        finally
        {
            activity?.Dispose();
        }
    }
}
