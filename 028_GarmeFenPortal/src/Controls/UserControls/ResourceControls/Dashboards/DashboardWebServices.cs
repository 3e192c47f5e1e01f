/*
 * Exposes dashboard editing operations as ASMX web methods that client script can call. Every
 * method follows the same path: it takes a session lock, builds a fresh DashboardController from
 * the state pocket key sent by the client, and hands the call to that controller, returning its
 * result for serialization. Only GetCellContents takes the read lock, and all other methods take
 * the write lock. Methods that receive the layout as JSON parse it with LegacyWebFormsSerializer
 * before passing it on. The class has no fields, so nothing is kept between requests except what
 * the controller reaches through the key.
 */
using System;
using DevExpress.Web;
using GarmeFen.Portal.Helpers;
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Services;
using System.Web.UI;
using GarmeFen.Resources;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Web.Core;
using System.Web.Script.Services;
using System.ComponentModel;
using Pelvazo.Web.Core.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Query;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.UI.OptionItems;
using GarmeFen.Presentation;
using GarmeFen.Portal.Controls.UserControls;
using System.Reactive.Linq;


namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// ScriptService lets client script call these methods. Each GenerateScriptType attribute emits
    /// a client-side proxy type for the named type, so script can build or read instances of it.
    /// ToolboxItem(false) keeps the class out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    [ScriptService]
    [System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [GenerateScriptType(typeof(CellSplitDirection))]
    [GenerateScriptType(typeof(DashboardCell))]
    [GenerateScriptType(typeof(ControlRenderData))]
    [GenerateScriptType(typeof(ResourceControlType))]
    public class DashboardWebServices : System.Web.Services.WebService
    {
        [WebMethod()]
        public DashboardCellRenderData PopulateCellContents(string statePocketKey, Guid instanceId, Guid resourceId, float width, float height)
        {
            // The one write lock covers both the content change and the render, so the render
            // reads the state that this same call has just set.
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                // This must run before RenderCellContents, so the returned content shows the newly
                // assigned resource rather than the cell's earlier contents.
                controller.SetCellContentsForView(instanceId, resourceId);

                // Fractional client sizes are rounded up, so 300.2 by 150.0 becomes 301 by 150 and
                // the content is never rendered smaller than the measured space. The last argument
                // passes true for resizing, while GetCellContents passes false.
                return controller.RenderCellContents(instanceId, (int)Math.Ceiling(width), (int)Math.Ceiling(height), true);
            }
        }

        [WebMethod()]
        public DashboardCellRenderData GetCellContents(string statePocketKey, Guid instanceId, float width, float height)
        {
            // This method only renders the existing contents and changes nothing, so it takes the
            // read lock instead of the write lock used everywhere else.
            using (WebServiceHelper.AcquireSessionReadLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                return controller.RenderCellContents(instanceId, (int)Math.Ceiling(width), (int)Math.Ceiling(height), resizing: false);                
            }
        }


        [WebMethod()]
        public ActionCollection RemoveCellContents(string statePocketKey, Guid instanceId, string layoutJson)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                
                // The client sends its current layout as a JSON string. It is parsed into a
                // DashboardLayout and passed to the controller together with the cell id.
                var layout = LegacyWebFormsSerializer.LegacyParseJson<DashboardLayout>(layoutJson);

                return controller.ClearCellContents(instanceId, layout);
            }
        }

        [WebMethod()]
        public ActionCollection UpdateSelections(string statePocketKey, IEnumerable<Guid> instanceIds)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                return controller.UpdateCellSelections(instanceIds);
            }
        }

        [WebMethod()]
        public ActionCollection ChangeCube(string statePocketKey, DimensionTreeConnectionInfo connectionInfo)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                return controller.ChangeCube(connectionInfo);
            }
        }
                

        [WebMethod()]
        public IEnumerable<Guid> UpdateInterCellSlicing(string statePocketKey, Guid slicerCellId, string layoutJson)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                // The layout is parsed the same way as in RemoveCellContents, and the cell ids
                // returned come straight from the controller.
                var layout = LegacyWebFormsSerializer.LegacyParseJson<DashboardLayout>(layoutJson);
                return controller.UpdateInterCellSlicing(slicerCellId, layout);
            }
        }
        [WebMethod()]
        public DashboardDropResponse AddCubePartsToCell(string statePocketKey, Guid cellInstanceId, TabDropInfo dropInfo, Guid? resourceId, bool updateOlapControls)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                
                // resourceId may be null, and it is passed through unchanged along with
                // updateOlapControls.
                return controller.AddCubePartsToCell(cellInstanceId, dropInfo, resourceId, updateOlapControls);

            }
        }

        [WebMethod()]
        public IEnumerable<PelvazoOptionItemBase> AddLinkToCell(string statePocketKey, Guid cellInstanceId, Guid resourceId)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                // The link is added first and the option items are read afterwards, so the
                // returned list is built after the change.
                controller.AddLinkToCell(cellInstanceId, resourceId);
                return controller.GetLinkResourcesOptionItems(cellInstanceId);
            }

        }

        [WebMethod()]
        public IEnumerable<PelvazoOptionItemBase> RemoveLinkFromCell(string statePocketKey, Guid cellInstanceId, Guid resourceId)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                // As in AddLinkToCell, the option items are read only after the removal, so the
                // list reflects the cell's links once the resource is removed.
                controller.RemoveLinkFromCell(cellInstanceId, resourceId);
                return controller.GetLinkResourcesOptionItems(cellInstanceId);
            }

        }

        [WebMethod()]
        public void SetCellSpacing(string statePocketKey, int value)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                // The key is given to the controller method as well as to its constructor, and
                // nothing is returned to the client.
                controller.SetCellSpacing(statePocketKey, value);
            }
        }

        [WebMethod()]
        public void SetContentPadding(string statePocketKey, int value)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                controller.SetContentPadding(statePocketKey, value);
            }
        }

        [WebMethod()]
        public Dictionary<string, CellColors> GetAllCellColors(string statePocketKey)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                // With no cell ids given, the parameterless overload is used, and the result is a
                // dictionary keyed by string.
                return controller.GetCellColors();
            }
        }

        [WebMethod()]
        public Dictionary<string, CellColors> GetCellColors(string statePocketKey, IEnumerable<Guid> cells)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                return controller.GetCellColors(cells);
            }
        }

        [WebMethod()]
        public DashboardCell SetBackground(string statePocketKey, Guid backgroundResourceId)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                DashboardController controller = new DashboardController(statePocketKey);
                // The new background resource id goes to the controller, and the DashboardCell it
                // produces is returned to the caller.
                return controller.SetBackground(backgroundResourceId);
            }
        }
    }
}
