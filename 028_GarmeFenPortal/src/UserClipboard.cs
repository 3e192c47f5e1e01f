/*
 * Checks clipboard permissions for the current user through IClipboardService and tells the client
 * session about changes with a ClipboardChangedEvent. Cut and Copy only check and notify; nothing
 * is stored here, so the caller passes the ids and operation again on Paste.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using Pelvazo.Web.Core.ClientMessaging;
using GarmeFen.Portal.Client.Controller.Helpers;

namespace GarmeFen.Portal
{
    internal class UserClipboard : IUserClipboard
    {
        private readonly IClipboardService _clipboard;
        private readonly ISessionMessageSender _messageSender;
        private readonly IUserProvider _userProvider;

        public UserClipboard(IClipboardService clipboard, ISessionMessageSender messageSender, IUserProvider userProvider)
        {
            _clipboard = clipboard;
            _messageSender = messageSender;
            _userProvider = userProvider;
        }

        public void Cut(IReadOnlyCollection<Guid> resourceIds)
        {
            // The check runs first, so the client is only notified after EnsureCanCut returns.
            _clipboard.EnsureCanCut(resourceIds, _userProvider.User);
            NotifyClient(resourceIds, PasteOperation.Cut);
        }

        public void Copy(IReadOnlyCollection<Guid> resourceIds)
        {
            _clipboard.EnsureCanCopy(resourceIds, _userProvider.User);
            NotifyClient(resourceIds, PasteOperation.Copy);
        }

        public PasteResult Paste(Resource destination, IReadOnlyCollection<Guid> resourceIds,
            PasteOperation operation, ConflictResolution? conflictResolution)
        {
            var pasteResult = _clipboard.Paste(destination, resourceIds, operation, _userProvider.User,
                conflictResolution);
            // After a paste that succeeds, fully or with excluded resources, the client gets an
            // empty id list with PasteOperation.None; any other status sends no event.
            if (IsSuccessfulPaste(pasteResult)) NotifyClient(Enumerable.Empty<Guid>(), PasteOperation.None);
            return pasteResult;
        }

        private static bool IsSuccessfulPaste(PasteResult pasteResult)
        {
            // These are the same two statuses SessionStateClipboard treats as success, so the
            // session state and the client event are cleared together.
            return pasteResult.Status == InsertionResult.Successful || pasteResult.Status == InsertionResult.SuccessfulWithExcludedResources;
        }

        private void NotifyClient(IEnumerable<Guid> resourceIds, PasteOperation operation)
        {
            _messageSender.SendEvent(new ClipboardChangedEvent(resourceIds, operation));
        }
    }
}
