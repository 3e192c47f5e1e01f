/*
 * Where a dropped tab lands. Body is 0 and so the default, followed by Head and Tail.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls
{
	[TypeScriptEnum("Pelvazo")]
	public enum TabTargetLocation
	{
		Body,
		Head,
		Tail
	}
}
