using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal
{
	/// <summary>
	/// Arranges template resources (expression templates, time functions) into the folder tree
	/// shown by menus and the dimension tree.
	/// </summary>
	public class TemplatesResourceHelper
	{
		/// <summary>
		/// Builds one folder tree from the templates' resource folders (their root folders left
		/// out), merging folders of the same name. The returned root has an empty id. With
		/// <paramref name="returnNullWhenEmpty"/> set, no templates gives null (an empty menu).
		/// </summary>
		public static TemplateTreeFolderNode HierarchizeMenu(IEnumerable<Resource> templates, bool returnNullWhenEmpty)
		{
			var rootFolder = new TemplateTreeFolderNode(new ResourceProperties());
			var any = false;
			foreach (var template in templates)
			{
				any = true;
				var templateFolder = new TemplateTreeFolderNode(new ResourceProperties());
				var folder = templateFolder;
				foreach (var folderProperties in template.AncestryProperties.Where(p => !p.IsRoot))
				{
					var childFolder = new TemplateTreeFolderNode(folderProperties);
					folder.ChildrenFolders.Add(folderProperties.Name.Value, childFolder);
					folder = childFolder;
				}
				folder.ChildrenTemplates.Add(template.Id, template);
				rootFolder.Merge(templateFolder);
			}
			return !any && returnNullWhenEmpty ? null : rootFolder;
		}
	}
}
