/*
 * Wraps the validation client component in a bootstrap pane. The component receives the resource
 * ids as a JSON-serialized direct validation provider, along with the pane's label, image and
 * check icon.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.ClientControls;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;

namespace GarmeFen.Portal.Controls
{
    internal class ValidateResourcesPane : JavascriptBootstrapPane
    {
        public ValidateResourcesPane(IEnumerable<Guid> allResourceIds)
            : base(new ValidateResolution()
                   {
                       // Component properties
                       Id = "Validate",
                       ResourceProvider = LegacyWebFormsSerializer.LegacyToJson(new DirectValidationResourceProvider(allResourceIds)), 
                   },
                   FolderText.Label_Validate,
                   PortalContent.Controls_UserControls_ResourceControls_Folders_Images_Validate_svg,
                   IconNames.Check)
        {
        }

        /// <summary>
        /// A fixed key used to look up this pane's legacy help.
        /// </summary>
        public override string LegacyPaneHelpTag
        {
            get { return "validateResources"; }
        }
    }
}
