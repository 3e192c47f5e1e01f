/*
 * Result of remapping one connection: the mapping, a resource count and an error.
 */
namespace GarmeFen.Portal.Controls.UserControls.Resolutions
{
	public class RemapConnectionResult
	{
		public ClientConnectionMapping Mapping { get; set; }
		public int ResourcesAffected { get; set; }
		public string ErrorMessage { get; set; }
	}
}
