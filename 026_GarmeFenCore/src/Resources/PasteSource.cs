/*
 * Origin of a paste, Cut being 0 and Copy 1; import or paste handlers receive it.
 */
namespace GarmeFen.Core.Resources
{
	public enum PasteSource
	{
		Cut,
		Copy
	}
}
