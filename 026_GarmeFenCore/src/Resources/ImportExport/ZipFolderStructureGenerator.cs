/*
 * Flattens a resource tree into zip entries with unique paths, walking depth-first with each
 * parent before its children. A resource with children becomes a folder named after it, holding a
 * reserved entry for itself. A leaf whose name clashes with a reserved name gets a suffix. Any
 * remaining duplicate paths then get numbered suffixes.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources.ImportExport
{
	[SingleInstance(As = new [] {typeof(IZipFolderStructureGenerator)})]
	public class ZipFolderStructureGenerator: IZipFolderStructureGenerator
	{
		internal const string MetadataFileName = "metadata"; // on Windows, "com1" is file as well as "com1.txt"
		internal const string FolderResourceName = "_resource";

		public List<ZipItem> GetZipItems(DisconnectedResourceSet resources)
		{
			var zipItems = GetZipItems(resources.SerializableRootResources, string.Empty).ToList();
			ResolveConflicts(zipItems);
			return zipItems;
		}

		private static IEnumerable<ZipItem> GetZipItems(ICollection<DisconnectedResourceItem<Resource>> resources, string pathToResources)
		{
			foreach(var item in resources)
			{
				yield return ResourceItem(item, pathToResources);
				// Children go under the parent's escaped name, the same folder ContainerItem uses,
				// so a root parent "A" yields "/A/_resource" and "/A/child".
				foreach(var c in GetZipItems(item.Children, pathToResources + '/' + ItemFileName(item)).ToList())
				{
					yield return c;
				}
			}
		}

		private static void ResolveConflicts(IEnumerable<ZipItem> zipItems)
		{
			var usedPaths =	new HashSet<string>();
			// In the descending order, the first duplicate keeps the bare path and later ones
			// become "path (1)", "path (2)", skipping any candidate already used.
			foreach(var item in zipItems.OrderByDescending(s => s.FilePathWithoutExtension))
			{
				var i = 0;
				var path = item.FilePathWithoutExtension;
				while(!usedPaths.Add(path))
				{
					path = $"{item.FilePathWithoutExtension} ({++i})";
				}

				item.FilePathWithoutExtension = path;
			}
		}

		private static ZipItem ResourceItem(DisconnectedResourceItem<Resource> item, string parentPath)
		{
			if(item.Children.Any())
			{
				return ContainerItem(item, parentPath);
			}
			else
			{
				return SingleItem(item, parentPath);
			}
		}

		private static ZipItem SingleItem(DisconnectedResourceItem<Resource> item, string parentPath)
		{
			var itemFileName = ItemFileName(item);
			if(itemFileName.Equals(FolderResourceName, System.StringComparison.OrdinalIgnoreCase) ||
			   itemFileName.Equals(MetadataFileName, System.StringComparison.OrdinalIgnoreCase))
			{
				// A leaf named "_resource" in folder X would collide with X's own entry
				// "/X/_resource", so it becomes "/X/_resource_resource".
				return new ZipItem(item, parentPath + '/' + itemFileName + FolderResourceName);
			}
			else
			{
				return new ZipItem(item, parentPath + '/' + itemFileName);
			}
		}

		private static ZipItem ContainerItem(DisconnectedResourceItem<Resource> item, string parentPath)
		{
			// The item is rebuilt with true as its third argument and placed at
			// "<parent>/<name>/_resource", beside its children.
			return new ZipItem(new DisconnectedResourceItem<Resource>(item.Resource, item.OriginalRelativePath, true), parentPath + '/' + ItemFileName(item) + '/' + FolderResourceName);
		}

		private static string ItemFileName(DisconnectedResourceItem<Resource> item)
		{
			return item.Resource.Name.DefaultCultureValue.EscapeForWindowsFileName();
		}
	}
}
