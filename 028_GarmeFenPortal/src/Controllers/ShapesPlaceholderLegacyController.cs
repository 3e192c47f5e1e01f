/*
 * Handles drag-and-drop on the legacy shapes placeholder tabs. A drop onto a tab or onto the bin
 * is passed to the tab handler together with the injected cell set resource, and the returned
 * actions are sent back as JSON. Both actions run under a state lock, and neither method reads
 * statePocketKey itself.
 */
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controllers;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class ShapesPlaceholderLegacyController : Controller
    {
        private readonly ShapesPlaceholderTabHandler _tabHandler;
        private readonly CellSetResource _resource;

        public ShapesPlaceholderLegacyController(ShapesPlaceholderTabHandler tabHandler, CellSetResource resource)
        {
            _tabHandler = tabHandler;
            _resource = resource;
        }

        [Lock(LockType.State)]
        public JsonResult TabDrop(TabDropInfo tabDropInfo, string statePocketKey)
        {
            var actions = _tabHandler.TabDrop(tabDropInfo, _resource);
            return Json(actions);
        }

        [Lock(LockType.State)]
        public JsonResult BinDrop(TabDropInfo tabDropInfo, string statePocketKey)
        {
            var actions = _tabHandler.BinDrop(tabDropInfo, _resource);
            return Json(actions);
        }
    }
}
