/*
 * Result of remapping several connections, with the count held as a string.
 */
namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	public class RemapMultipleConnectionsResult
	{
		public string ResourcesAffected;
		public string ErrorMessage;
	}
}
