/*
 * Holds a content location as a base path and a relative path joined by a slash into Path, which
 * drives equality, hashing and ToString; the extensions derive a CSS class and an icon name from
 * the relative part.
 */
using Pelvazo.Attributes;
using Pelvazo.Text;
using Pelvazo.Collections;
using System;
using System.Linq;

namespace Pelvazo.Web.Core {
	[UsedInTypeScript]
	public class ContentPath : ICloneable {
		public ContentPath(string basePath, string relativePath) {
			BasePath = basePath;
			RelativePath = relativePath;
		}

		public string BasePath { get; private set; }
		public string RelativePath { get; private set; }

		public string Path => BasePath + "/" + RelativePath;

		public override string ToString() => Path;
		public object Clone() => this;

		public override bool Equals(object obj) {
			return (obj as ContentPath)?.Path == Path;
		}

		public override int GetHashCode() => Path.GetHashCode();
	}

	public static class ContentPathExtensions {
		public static string CssClass(this ContentPath path) =>
			"i-" + path.RelativePath.Split('.')
					.SkipLast(1)
					.Join(".")
					.Replace('.', '-')
					.Replace(' ', '-')
					.Replace('/', '-')
					.ToLowerInvariant();

		/// <summary>
		/// This takes the last slash segment and keeps the text before its first dot, so
		/// "img/app.logo.png" gives "app".
		/// </summary>
		public static string IconName(this ContentPath path) =>
			path.RelativePath.Split('/').Last().Split('.').First();
	}
}
