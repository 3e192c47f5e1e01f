/*
 * Exposes the placeholder designer's operations to client script as web methods. Each method
 * rebuilds a placeholder helper or option provider from a state pocket key and hands the request
 * to it inside a session lock. Most methods return the resulting action collection to the client.
 * GetItems takes a read lock, and every method except PopulatePlaceholders takes a write lock. The
 * menu-selection, drop and apply-input calls cancel the banner's current queries before the lock
 * is taken.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Services;
using System.Web.Services;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.OptionItemTypes;
using GarmeFen.Presentation;
using Pelvazo.Query.Connections;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;

#endregion

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The GenerateScriptType attributes make client-side script types for these argument classes,
    /// so the browser can build the objects these methods receive.
    /// </summary>
    [ScriptService]
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [GenerateScriptType(typeof (TabDropSource))]
    [GenerateScriptType(typeof (TabDropTarget))]
    [GenerateScriptType(typeof (TabTargetLocation))]
    [GenerateScriptType(typeof (TabMenuItemsArgs))]
    [GenerateScriptType(typeof (SetPlaceholderStateInfo))]
    public class QueryPlaceholderService : WebService, IPlaceholderWebService
    {
        [WebMethod]
        public IList<PelvazoOptionItemBase> GetItems(string statePocketKey, TabMenuItemsArgs request) {
            using (WebServiceHelper.AcquireSessionReadLock()) {
                var optionProvider = OptionProviderService.FromStatePocketKey<DesignPlaceholderOptionProvider>(statePocketKey);
                // The find-in-dimension-tree entry is removed from the provider's context items
                // before the list goes back to the client.
                return optionProvider.GetContextItems(request)
                    .Where(item => item.Name != typeof (OptionItemTypes.DesignPlaceholderContextMenu.FindInDimensionTree)).ToList();
            }
        }

        [WebMethod]
        public ActionCollection SelectMenuItem(string statePocketKey, string placeholderId, IEnumerable<Guid> tabGuids, int index, string itemJson) {
            BannerService.CancelCurrentQueries();
            using (WebServiceHelper.AcquireSessionWriteLock()) {
                // A malformed placeholder id throws here; the using block still releases the write
                // lock.
                Guid placeholderGuid = new Guid(placeholderId);
                var item = LegacyWebFormsSerializer.LegacyParseJson<PelvazoOptionItem>(itemJson);

                var helper = PlaceholderHelper.FromStatePocketKey(statePocketKey);
                var actions = helper.ContextMenuItemSelected(placeholderGuid, tabGuids, item, index);
                return actions;
            }
        }

        [WebMethod]
        public ActionCollection TabClick(TabDropInfo data) {
            using (WebServiceHelper.AcquireSessionWriteLock()) {
                // The helper is resolved from the state pocket of the placeholder that received
                // the drop.
                var helper = PlaceholderHelper.FromStatePocketKey(data.TargetPlaceholderStatePocketKey);
                return helper.TabClick(data);
            }
        }

        // Called after dropping a tab on another tab.
        [WebMethod]
        public ActionCollection TabDrop(TabDropInfo data) {
            BannerService.CancelCurrentQueries();
            using (WebServiceHelper.AcquireSessionWriteLock()) {
                var helper = PlaceholderHelper.FromStatePocketKey(data.TargetPlaceholderStatePocketKey);
                return helper.Drop(data);
            }
        }

        // Called after dropping a tab on a bin.
        [WebMethod]
        public ActionCollection BinDrop(TabDropInfo data) {
            BannerService.CancelCurrentQueries();
            using (WebServiceHelper.AcquireSessionWriteLock()) {
                // Unlike TabDrop, the helper comes from the source placeholder's state pocket,
                // because a bin has no placeholder of its own.
                var helper = PlaceholderHelper.FromStatePocketKey(data.SourcePlaceholderStatePocketKey);
                return helper.DropOnBin(data);
            }
        }

        [WebMethod]
        public ActionCollection ApplyTabUserInput(string statePocketKey, Guid placeholderId, Guid tabId, string inputName, string newValue) {
            BannerService.CancelCurrentQueries();
            using (WebServiceHelper.AcquireSessionWriteLock()) {
                var helper = PlaceholderHelper.FromStatePocketKey(statePocketKey);
                return helper.ApplyTabUserInput(placeholderId, tabId, inputName, newValue);
            }
        }

        [WebMethod]
        public ActionCollection CancelTabUserInput(string statePocketKey, Guid placeholderId, Guid tabId, string inputName) {
            using (WebServiceHelper.AcquireSessionWriteLock()) {
                var helper = PlaceholderHelper.FromStatePocketKey(statePocketKey);
                return helper.CancelTabUserInput(placeholderId, tabId, inputName);
            }
        }

        [WebMethod]
        public void ResizePlaceholder(string statePocketKey, Guid placeholderId, bool compressed) {
            using (WebServiceHelper.AcquireSessionWriteLock()) {
                var helper = PlaceholderHelper.FromStatePocketKey(statePocketKey);
                helper.ResizePlaceholder(placeholderId, compressed);
            }
        }

        [WebMethod]
        public ActionCollection PopulatePlaceholders(string statePocketKey) {
            // The session is acquired without a read or write lock scope around the work below.
            WebServiceHelper.AcquireSession();
            var helper = PlaceholderHelper.FromStatePocketKey(statePocketKey);

            // If the connection cannot query, an empty action collection is returned, so the
            // client gets no actions instead of repopulated placeholders.
            return !helper.Connection.CanQuery() ? new() : helper.RepopulateAllPlaceholders();
        }
    }
}
