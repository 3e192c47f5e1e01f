/*
 * Lets a user build the list of resources that a resource-changed event watches by dragging them
 * onto a drop area. On each drop the dropped IDs are checked first: the event itself and any other
 * event are refused with a message. Otherwise the new IDs are appended to
 * ResourceInstance.Resources as references. The drop area is then rebuilt from that list, and each
 * item's remove event deletes its reference by Id. Edits go straight into ResourceInstance, which
 * is why UpdateResource and PopulateControlValues are empty.
 */
using Pelvazo.Web.Core;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Events;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ResourceChangedEvents
{
    public partial class ResourceChangedEventView : InteractiveResourceControl<ResourceChangedEvent>, IDropTarget
    {
        public static IEnumerable<String> StyleSheets
        {
            get
            {
                return Array.Empty<String>();
            }
        }

        public override IEnumerable<string> ResourceStyleSheets
        {
            get
            {
                return StyleSheets;
            }
        }

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);

            // The list is rendered before the drop area is registered as a drop target.
            DisplayResources();

            DragDropManager.RegisterDropTarget(divResourceDrop, this, false);
        }

        public override void UpdateResource()
        {
            // No update neccessary as Resources are obtained from and written to the ResourceInstance directly as it changes
        }

        internal override void PopulateControlValues()
        {
        }

        public void DisplayResources()
        {
            divResourceDrop.RequestUpdate();

            // The area is emptied before the items are re-added, so repeated calls do not stack
            // duplicate items.
            divResourceDrop.Controls.Clear();
            // References without a writable resource are removed from the event itself, not only
            // hidden, so a later save no longer includes them.
            ResourceInstance.Resources.RemoveAll(r => r.ResourceForWrite == null);
            foreach (var resource in ResourceInstance.Resources)
            {
                if (resource.ResourceForWrite != null)
                {
                    var rli = new ResourceListItem(resource.ResourceForWrite);
                    rli.OnRemove += RemoveResource;
                    divResourceDrop.Controls.Add(rli);
                }
            }
        }

        private void RemoveResource(object sender, ResourceListItemRemoveEventArgs e)
        {
            // Removes every reference carrying that Id, rebuilds the list, then flags the event as
            // unsaved.
            ResourceInstance.Resources.RemoveAll(n => n.Id == e.ResourceIdToRemove);
            DisplayResources();
            ResourceInstance.MarkAsUnsaved();
        }

        #region IDropTarget Members

        public string AcceptSelector
        {
            get
            {
                // Only drag helpers carrying the resources CSS class are accepted, as a class
                // selector such as ".className".
                return "." + DragDropManagerControl.DragHelperCssClasses.Resources;
            }
        }

        public void DropHandler(object sender, DropEventArgs e)
        {
            // Dropping the event onto itself only shows a message naming its localized type;
            // nothing is added.
            if (e.ResourceIds.Any(id => id == ResourceInstance.Id))
            {
                ShowSimpleMessage(
                    EventsText.Title_CannotAddEvent,
                    EventsText.Message_CannotAddSelf.FormatWith(ResourceTypeManager.GetLocalizedResourceTypeName(ResourceInstance.GetType())));
            }
            else if (
                e.ResourceIds.Select(id => SecureResourceService.Static.GetResourceForRead(id, User.CurrentUser)).Any(resource => resource is PelvazoEvent))
            {
                // If any dropped resource is an event, the whole drop is refused, including its
                // non-event IDs. Each refused event's HTML-escaped name is listed on its own
                // "<br/> - " line. The dropped IDs are read a second time to build this list.
                var message = new StringBuilder(EventsText.Message_CannotAddEvents);

                e.ResourceIds.Select(id => SecureResourceService.Static.GetResourceForRead(id, User.CurrentUser))
                    .Where(r => r is PelvazoEvent).ForEach(r => message.Append("<br/> - " + Pelvazo.Helpers.JavaScriptHelper.EscapeForHtml(r.Name.Value)));

                ShowSimpleMessage(EventsText.Title_CannotAddEvent, message.ToString());
            }
            else
            {
                // IDs already referenced are skipped, so if A is present and A and B are dropped,
                // only B is added.
                e.ResourceIds.Where(id => !ResourceInstance.Resources.Any(r => r.Id == id))
                    .ForEach(id => ResourceInstance.Resources.Add(new ResourceReference<Resource>(id,null)));

                ResourceInstance.MarkAsUnsaved();
                DisplayResources();
            }
        }

        #endregion IDropTarget Members
    }
}
