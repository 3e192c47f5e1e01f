namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.CubeChangedEvents
{
    public partial class CubeChangedEventView
    {
        protected global::System.Web.UI.WebControls.Literal dataSource;

        protected global::System.Web.UI.WebControls.Literal database;

        protected global::System.Web.UI.WebControls.Literal cube;

        protected global::System.Web.UI.WebControls.Literal lastChanged;
    }
}
