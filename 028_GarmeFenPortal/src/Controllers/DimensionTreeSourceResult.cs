/*
 * Record with init-only Url and Error strings, each left null unless assigned.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
	[UsedInTypeScript]
	public record DimensionTreeSourceResult
	{
		public string Url { get; init; }
		public string Error { get; init; }
	}
}
