/*
 * Converts between path strings and path objects: parses absolute and relative forms, and escapes
 * segment collections or slashes.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IResourcePathEncoder
	{
		IResourcePath ParsePath(string path);
		IRelativeResourcePath ParseRelativePath(string path);

		string EscapePath(IReadOnlyCollection<string> resourcePath);
		string EscapeSlashes(string input);
	}
}
