/*
 * A path that is relative to some base; it can also give its segments joined back together without
 * escaping.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace GarmeFen.Core.Resources
{
	public class RelativeResourcePath : ResourcePath, IRelativeResourcePath
	{
		public RelativeResourcePath([NotNull] IReadOnlyCollection<string> path, [NotNull] string escapedPath)
			: base(path, escapedPath)
		{
		}

		public string UnescapedPath
		{
			// Joins the raw segments with Separator. A segment that itself contains the separator
			// can then not be told apart, unlike in the escaped form.
			get { return string.Join(Separator, Path); }
		}
	}
}
