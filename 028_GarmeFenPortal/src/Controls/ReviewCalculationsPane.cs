/*
 * Wraps the review-calculations client component in a bootstrap pane. The component receives the
 * resource ids as a JSON-serialized prompt-on-import provider, and the pane gets a label, image
 * and icon.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls.Resolutions;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;

namespace GarmeFen.Portal.Controls
{
    internal class ReviewCalculationsPane : JavascriptBootstrapPane
    {
        public ReviewCalculationsPane(IEnumerable<Guid> allResourceIds)
            : base(new ClientControls.ReviewCalculationsResolution()
                   {
                       // Component properties
                       Id = "Validate",
                       PromptOnImportResourceProvider = LegacyWebFormsSerializer.LegacyToJson(new PromptOnImportDirectResourceProvider(allResourceIds)),
                   },
                   FolderText.Label_ReviewCalculations,
                   PortalContent.Images_ReviewCalculations_svg,
                   IconNames.CalculationCheck)
        {
        }

        /// <summary>
        /// A fixed key used to look up this pane's legacy help.
        /// </summary>
        public override string LegacyPaneHelpTag
        {
            get { return "reviewCalculations"; }
        }
    }
}
