/*
 * Keeps cut and copy state in the ASP.NET session and forwards each clipboard action to
 * IUserClipboard. Cut and Copy record the resource ids and the pending operation before
 * delegating. Paste sends the stored ids and operation, and clears them only on a successful
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Portal
{
    internal class SessionStateClipboard : ISessionStateClipboard
    {
        private readonly HttpSessionStateBase _session;
        private readonly IUserClipboard _clipboard;

        public SessionStateClipboard(HttpSessionStateBase session, IUserClipboard clipboard)
        {
            _session = session;
            _clipboard = clipboard;
        }

        private const string ClipboardKey = "ClipboardKey";

        public void Cut(IReadOnlyCollection<Guid> resourceIds)
        {
            State.CutCopyResourceIds.Init(resourceIds);
            State.PendingOperation = PasteOperation.Cut;
            _clipboard.Cut(resourceIds);
        }

        public void Copy(IReadOnlyCollection<Guid> resourceIds)
        {
            State.CutCopyResourceIds.Init(resourceIds);
            State.PendingOperation = PasteOperation.Copy;
            _clipboard.Copy(resourceIds);
        }

        public PasteResult Paste(Resource destination, ConflictResolution? conflictResolution = null)
        {
            // ToList hands over a new list, so the Clear below does not change what the paste
            // received.
            var pasteResult = _clipboard.Paste(
                destination,
                State.CutCopyResourceIds.ToList(),
                State.PendingOperation,
                conflictResolution);

            // Any other status keeps the ids and operation in the session, so the paste can be
            // tried again, for example with a conflictResolution.
            if (pasteResult.Status == InsertionResult.Successful || pasteResult.Status == InsertionResult.SuccessfulWithExcludedResources)
            {
                State.CutCopyResourceIds.Clear();
                State.PendingOperation = PasteOperation.None;
            }

            return pasteResult;
        }

        /// <summary>
        /// Created and stored under ClipboardKey on first use, so a new session starts with no ids
        /// and the default PendingOperation value.
        /// </summary>
        private ClipboardState State => _session[ClipboardKey] as ClipboardState ?? (ClipboardState)(_session[ClipboardKey] = new ClipboardState());
        
        public PasteOperation PendingOperation => State.PendingOperation;
    }

    public class ClipboardState
    {
        public IList<Guid> CutCopyResourceIds { get; } = new List<Guid>();
        public PasteOperation PendingOperation { get; set; }
    }
}
