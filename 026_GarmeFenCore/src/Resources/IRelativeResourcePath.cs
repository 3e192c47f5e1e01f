/*
 * Relative path as segments plus escaped and unescaped joined strings; IResourcePath lacks the
 * unescaped form.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IRelativeResourcePath
	{
		IReadOnlyCollection<string> Path { get; }
		string EscapedPath { get; }
		string UnescapedPath { get; }
	}
}
