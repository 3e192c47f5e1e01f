/*
 * Describes a homepage as a favorites flag and a resource path.
 */
namespace GarmeFen.Portal.Models
{
	public class Homepage {
		public bool IsFavorites;
		public string ResourcePath;
	}
}
