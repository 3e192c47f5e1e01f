using System;
using System.Linq;
using System.Web.Script.Services;
using System.Web.Services;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Helpers;
using GarmeFen.Presentation;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Script service of the analysis view's drill-through targets placeholder (its WebServiceTypeName): the targets
    /// are the placeholder's tabs; resources dropped from the template explorer are added as targets, tabs dropped on
    /// tabs reorder them and tabs dropped on the bin remove them (DrillThroughTargetPlaceholderTabHandler, as the
    /// shapes placeholder's controller does for shapes).
    /// </summary>
    [ScriptService]
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [GenerateScriptType(typeof(TabDropSource))]
    [GenerateScriptType(typeof(TabDropTarget))]
    [GenerateScriptType(typeof(TabTargetLocation))]
    public class ResourcePlaceholderService : WebService
    {
        /// <summary>
        /// Draws the cell set's drill targets as the placeholder's tabs and keys the placeholder to the controller's
        /// state pocket, which the drops send back.
        /// </summary>
        public static void BindPlaceholder(IResourceController controller, ResourcePlaceholder placeholder)
        {
            placeholder.StatePocketKey = controller.StatePocket.StatePocketKey;
            placeholder.Clear();
            var tabBuilder = new ResourcePlaceholderTabBuilder();
            placeholder.AddTabs(((IDrillSource)controller.GenericResourceInstance).DrillTargets
                .Select(target => tabBuilder.CreateTab(target, placeholder.PlaceholderGuid)).ToList());
        }

        [WebMethod]
        public ActionCollection TabDrop(TabDropInfo data)
        {
            return OnDrillSource(data.TargetPlaceholderStatePocketKey, (handler, drillSource) => handler.TabDrop(data, drillSource));
        }

        [WebMethod]
        public ActionCollection BinDrop(TabDropInfo data)
        {
            return OnDrillSource(data.SourcePlaceholderStatePocketKey, (handler, drillSource) => handler.BinDrop(data, drillSource));
        }

        private static ActionCollection OnDrillSource(string statePocketKey, Func<DrillThroughTargetPlaceholderTabHandler, IDrillSource, ActionCollection> drop)
        {
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                // The pocket's controller (the cell set controller CellSetInteractive records).
                var controller = (IResourceController)Controller.FromStatePocketKey(statePocketKey);
                var handler = new DrillThroughTargetPlaceholderTabHandler(new ResourcePlaceholderTabRenderer(new ResourcePlaceholderTabBuilder()));
                return drop(handler, (IDrillSource)controller.GenericResourceInstance);
            }
        }
    }
}
