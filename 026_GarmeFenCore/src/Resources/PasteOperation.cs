/*
 * Paste mode exported to TypeScript; unlike PasteSource it has None as the zero value.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Core.Resources
{
	[TypeScriptEnum("Pelvazo")]
	public enum PasteOperation
	{
		None,
		Cut,
		Copy,
	}
}
