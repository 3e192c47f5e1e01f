/*
 * Help difficulty levels. None comes first, so it is 0 and the default value.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
	[TypeScriptEnum]
	public enum HelpDifficulty { None, Basic, Intermediate, Advanced }
}
