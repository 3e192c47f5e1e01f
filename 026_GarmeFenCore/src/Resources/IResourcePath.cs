/*
 * Absolute resource path as a read-only collection of segments plus an escaped string form.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IResourcePath
	{
		IReadOnlyCollection<string> Path { get; }
		string EscapedPath { get; }
	}
}
