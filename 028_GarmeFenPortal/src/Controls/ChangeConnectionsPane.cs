using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The folder's Change Connection pane (ResolutionPaneFactory.ChangeConnectionsPane): a client pane over the
    /// MapConnectionsViewState the factory saved under <see cref="ViewStateKey"/>, which MapConnectionsController
    /// serves. Title, image and icon as the folder ribbon's Change Connection item.
    /// </summary>
    internal class ChangeConnectionsPane : AngularBootstrapPane
    {
        public const string TemplatePath = "mapConnections";

        public ChangeConnectionsPane(ViewStateKey viewStateKey)
            : base(TemplatePath,
                   FolderText.Label_ChangeConnection,
                   PortalContent.Controls_UserControls_Images_ChangeCube_svg,
                   IconNames.Connection,
                   viewStateKey,
                   null,
                   typeof(ChangeConnectionsPane).FullName,
                   "changeConnections")
        {
        }
    }
}
