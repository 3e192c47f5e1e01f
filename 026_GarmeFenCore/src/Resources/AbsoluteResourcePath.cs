/*
 * A path that is known to be absolute; it adds nothing to its ResourcePath base.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace GarmeFen.Core.Resources
{
	public class AbsoluteResourcePath : ResourcePath, IResourcePath
	{
		public AbsoluteResourcePath([NotNull] IReadOnlyCollection<string> path, [NotNull] string escapedPath)
			: base(path, escapedPath)
		{
		}
	}
}
