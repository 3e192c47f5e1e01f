/*
 * Client event that reports which items are on the clipboard and the paste operation. The
 * constructor copies the ids with ToArray, so later changes to the passed sequence don't reach
 * ItemIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Client.Controller.Helpers
{
    [UsedInTypeScript]
    public class ClipboardChangedEvent : IClientEvent
    {
        public ClipboardChangedEvent(IEnumerable<Guid> itemsOnClipboard, PasteOperation operation)
        {
            ItemIds = itemsOnClipboard.ToArray();
            Operation = operation;
        }

        public Guid[] ItemIds { get; private set; }

        public PasteOperation Operation { get; private set; }
    }
}
