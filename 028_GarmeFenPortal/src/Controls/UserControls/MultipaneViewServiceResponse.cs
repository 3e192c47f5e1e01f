namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    /// What the client's 'PanesChanged' event receives from MultipaneView: every open pane of the
    /// page and the active one.
    /// </summary>
    public class MultipaneViewServiceResponse
    {
        public PortalPane[] Panes { get; set; }

        public PortalPane ActivePane { get; set; }
    }
}
