/*
 * Immutable record wrapping a single Url string; equality compares that value.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
	[UsedInTypeScript]
	public record CreateResourceResult(string Url)
	{
	}
}
