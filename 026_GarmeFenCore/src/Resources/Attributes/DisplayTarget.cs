namespace GarmeFen.Core.Resources.Attributes
{
	/// <summary>
	/// The surface the content is displayed on.
	/// </summary>
	public enum DisplayTarget
	{
		Dashboard,
		SharePoint,
		// Named by 030's resources (written for a later enum); appended so the numbers above stay.
		All,
		Browser,
		Navigation,
		Published,
		ScorecardTab,
		SideMenu,
		DashboardItems,
		Server
	}
}
