namespace GarmeFen.Core.Resources.Attributes
{
	/// <summary>
	/// The surface the content is displayed on.
	/// </summary>
	public enum DisplayTarget
	{
		Dashboard,
		SharePoint
	}
}
