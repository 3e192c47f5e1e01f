/*
 * Record wrapping the top-level array of dimension tree items.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
	[UsedInTypeScript]
	public record DimensionTreeResult(DimensionTreeItem[] Items)
	{
	}
}
