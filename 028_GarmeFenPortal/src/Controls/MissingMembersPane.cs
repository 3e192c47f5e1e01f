/*
 * Configures the base bootstrap pane with a client-side resolution object, a label, an image and
 * an icon name. The resource ids reach the client only as JSON produced from a provider wrapping
 * them.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.ClientControls;
using GarmeFen.Resources.Resolutions;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The folder's Missing Members pane (ResolutionPaneFactory.MissingMembersPane): the client's
    /// missing-member resolution over the given resources, built like ValidateResourcesPane.
    /// </summary>
    internal class MissingMembersPane : JavascriptBootstrapPane
    {
        /// <summary>
        /// The enumerable goes straight into the provider before serialization, so whatever it
        /// yields at that moment is what the client receives.
        /// </summary>
        public MissingMembersPane(IEnumerable<Guid> allResourceIds)
            : base(new MissingMemberResolution()
                   {
                       Id = "MissingMembers",
                       MissingMembersProvider = LegacyWebFormsSerializer.LegacyToJson(new ResourceIdMissingMembersProvider(allResourceIds)),
                   },
                   FolderText.Label_MissingMembers,
                   PortalContent.Controls_UserControls_Images_MissingMembers_svg,
                   IconNames.MissingMember)
        {
        }

        /// <summary>
        /// Always returns the same fixed tag, whatever resources the pane was built with.
        /// </summary>
        public override string LegacyPaneHelpTag
        {
            get { return "missingMembers"; }
        }
    }
}
