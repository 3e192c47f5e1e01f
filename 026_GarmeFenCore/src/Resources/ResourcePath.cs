using System;
using System.Collections.Generic;
using System.Linq;

namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// A path of folder names (absolute from the organization's root, or relative); two paths are equal when their
	/// names are. Empty is the root.
	/// </summary>
	public abstract class ResourcePath
	{
		public const string Separator = "/";

		public static readonly IResourcePath Empty = new AbsoluteResourcePath(new string[0], string.Empty);

		protected ResourcePath(IReadOnlyCollection<string> path, string escapedPath)
		{
			Path = path;
			EscapedPath = escapedPath;
		}

		public IReadOnlyCollection<string> Path { get; }

		public string EscapedPath { get; }

		public override bool Equals(object obj)
		{
			return obj is ResourcePath other && other.GetType() == GetType() && Path.SequenceEqual(other.Path);
		}

		public override int GetHashCode()
		{
			return Path.Aggregate(GetType().GetHashCode(), (hash, name) => hash * 31 + StringComparer.Ordinal.GetHashCode(name));
		}

		public override string ToString() => EscapedPath;
	}
}
