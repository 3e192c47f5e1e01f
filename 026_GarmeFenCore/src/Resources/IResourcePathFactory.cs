/*
 * Builds IResourcePath values from an id, from properties or from segments, and converts between
 * path kinds: CreateRelativePath from two absolute paths, ResolveRelativePath back to an absolute
 * one.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
	public interface IResourcePathFactory
	{
		IResourcePath Create(System.Guid resourceId);
		IResourcePath Create(ResourceProperties resourceProperties);
		IResourcePath Create(IEnumerable<string> path);
		IRelativeResourcePath CreateRelativePath(IResourcePath from, IResourcePath to);
		IResourcePath ResolveRelativePath(IResourcePath from, IRelativeResourcePath to);
	}
}
