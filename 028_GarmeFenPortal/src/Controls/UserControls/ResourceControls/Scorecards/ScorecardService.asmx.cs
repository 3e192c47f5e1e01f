/*
 * Exposes script-callable web methods through which the browser changes a scorecard's tabs,
 * placeholders, cube context and tree nodes. Each method first takes the session write lock. Most
 * then build a ScorecardController from a state pocket key and delegate the change to it,
 * returning the resulting ActionCollection for the client to apply. GetContextItems may first move
 * focus to the requested tab. It then gets menu items from the option provider stored under the
 * same key and returns both results in a ContextItemsResponse.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Web.Script.Services;
using System.Web.Services;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Portal.Helpers;
using GarmeFen.Presentation;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Scorecards
{
    [DataContract]
    public class ScorecardClientAction
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Column { get; set; }

        [DataMember]
        public string Action { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [GenerateScriptType(typeof(TabDropSource))]
    [GenerateScriptType(typeof(TabDropTarget))]
    [GenerateScriptType(typeof(TabTargetLocation))]
    [GenerateScriptType(typeof(SetPlaceholderStateInfo))]
    [ScriptService]
    public sealed class ScorecardService : WebService, IPlaceholderWebService
    {
        [WebMethod]
        public ContextItemsResponse GetContextItems(string statePocketKey, TabMenuItemsArgs request)
        {
            // The lock is held for the whole body, including the provider calls below, and is
            // released on dispose even if a call throws.
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                ScorecardController controller = new ScorecardController(statePocketKey);

                ActionCollection response = new ActionCollection();
                // Single() throws unless exactly one tab id is sent. If that tab is not already
                // focused, a click is performed so the items below are built for the newly focused
                // tab. Otherwise the response stays empty.
                if (request.TabIds.Single() != controller.FocusedTab)
                {
                    TabDropInfo tabDrop = new TabDropInfo
                    {
                        TargetTabIds = request.TabIds
                    };
                    response = controller.Click(tabDrop);
                }

                ScorecardViewOptionProvider provider = OptionProviderService.FromStatePocketKey<ScorecardViewOptionProvider>(statePocketKey);
                // The provider is resolved from the same state pocket key as the controller, so
                // both work on one scorecard's state.
                List<PelvazoOptionItemBase> contextItemsBase = provider.GetContextItems(request).ToList();
                // Sets client owner ids on the whole item list, nested items included, before it
                // is sent to the client.
                provider.SetClientOwnerIdRecursive(contextItemsBase);

                return new ContextItemsResponse(response, contextItemsBase);
            }
        }

        [WebMethod]
        public ActionCollection TabClick(TabDropInfo data)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                // Clicks and drops are handled by the controller of the target placeholder.
                ScorecardController controller = new ScorecardController(data.TargetPlaceholderStatePocketKey);
                return controller.Click(data);
            }
        }

        [WebMethod]
        public ActionCollection TabDrop(TabDropInfo data)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                ScorecardController controller = new ScorecardController(data.TargetPlaceholderStatePocketKey);
                return controller.Drop(data);
            }
        }

        [WebMethod]
        public ActionCollection BinDrop(TabDropInfo data)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                // Unlike TabClick and TabDrop, BinDrop builds the controller from the source
                // placeholder's key, since the dropped tab comes from there.
                ScorecardController controller = new ScorecardController(data.SourcePlaceholderStatePocketKey);
                return controller.BinDrop(data);
            }
        }

        [WebMethod]
        public ActionCollection ApplyTabUserInput(string statePocketKey, Guid placeholderId, Guid tabId, string inputName, string newValue)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                ScorecardController controller = new ScorecardController(statePocketKey);
                // Only tabId and newValue are passed on, and they are applied as the tab's new
                // name.
                return controller.RenameTab(tabId, newValue);
            }
        }

        [WebMethod]
        public ActionCollection CancelTabUserInput(string statePocketKey, Guid placeholderId, Guid tabId, string inputName)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                // No server state changes on cancel, and the client receives an empty action
                // collection.
                ActionCollection response = new ActionCollection();
                return response;
            }
        }

        [WebMethod]
        public void ResizePlaceholder(string statePocketKey, Guid placeholderId, bool compressed)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                ScorecardController controller = new ScorecardController(statePocketKey);
                // Records the placeholder's compressed or expanded state. No actions are returned
                // to the client.
                controller.ResizePlaceholder(placeholderId, compressed);
            }
        }

        [WebMethod]
        public ActionCollection ChangeCubeContext(string statePocketKey, DimensionTreeConnectionInfo connectionInfo)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                ScorecardController controller = new ScorecardController(statePocketKey);
                // Switches the scorecard to the cube described by connectionInfo and returns the
                // controller's actions.
                var ret = controller.SetSelectedCube(connectionInfo);
                return ret;
            }
        }

        [WebMethod]
        public void ExpandCollapseNode(string statePocketKey, Guid nodeId, bool expand)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                ScorecardController controller = new ScorecardController(statePocketKey);
                // The expand flag chooses between expanding and collapsing the node. Nothing is
                // returned.
                controller.ExpandCollapseNode(nodeId, expand);
            }
        }
    }

    public class ContextItemsResponse
    {
        private List<PelvazoOptionItemBase> _contextItems = new List<PelvazoOptionItemBase>();

        public ContextItemsResponse(ActionCollection response, List<PelvazoOptionItemBase> items)
        {
            Response = response;
            // Replaces the list created by the field initializer, so a null items argument makes
            // ContextItems return null.
            _contextItems = items;
        }

        public ActionCollection Response { get; private set; }
        /// <summary>
        /// Returns the same list instance passed to the constructor, so changes made through it are
        /// seen by every holder of that list.
        /// </summary>
        public IList<PelvazoOptionItemBase> ContextItems { get { return _contextItems; } }
    }
}
