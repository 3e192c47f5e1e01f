/*
 * Returns, as JSON, the ribbon items and the preferred tab for the page named by the injected page
 * key. The items are copied and word-wrapped before serialization, and the tab name is converted
 * to the client's id format.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Controller = System.Web.Mvc.Controller;
using GarmeFen.Core.Cloning;
using GarmeFen.Portal.Controls;
using Pelvazo.JsonSerialization;
using Pelvazo.UI.OptionItems;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers
{
    public class RibbonController : Controller
    {
        readonly Pelvazo.Web.Core.PageKey pageKey;

        public RibbonController(Pelvazo.Web.Core.PageKey pageKey)
        {
            this.pageKey = pageKey;
        }

        /// <summary>
        /// The preferred tab's full name has its dots replaced by underscores, so a name like
        /// A.B.Home becomes A_B_Home. The output is written with the MicrosoftAjax serializer
        /// settings rather than the client defaults.
        /// </summary>
        public JsonNetResult FetchItems()
        {
            var options = GlobalOptions.ForPageKey((string) pageKey);

            // Clip stores the ribbon items in memory here, so we need to clone them before applying word wrap
            var items = options.Items.ToList().CloneLikeXml();
            // Wrapping changes only the cloned list, and the value 2 is passed to the helper as
            // given.
            OptionItemHelper.WordWrapItems(items, 2);

            var preferredRibbonTab = options.FetchPreferredRibbonTab();

            // Needs to match .NET client ids.
            return new JsonNetResult(
                new RibbonModel
                {
                    items = items,
                    preferredTab = preferredRibbonTab.Safe(tab => tab.FullName.Replace(".", "_"))
                }, 
                Newtonsoft.Json.JsonSerializer.Create(JsonSettings.MicrosoftAjax));
        }
    }

    /// <summary>
    /// Carries the ribbon payload: items holds the wrapped copies, and preferredTab holds the
    /// underscore form of the tab name.
    /// </summary>
    public class RibbonModel
    {
        public List<PelvazoOptionItemBase> items { get; set; }
        public string preferredTab { get; set; }
    }
}
