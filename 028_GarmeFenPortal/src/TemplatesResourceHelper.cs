using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.TreeViews.ResourceExplorers;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controls.TreeViews;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal
{
	/// <summary>
	/// Arranges template resources (expression templates, time functions) into the folder tree
	/// shown by menus and the dimension tree.
	/// </summary>
	[InstancePerDependency]
	public class TemplatesResourceHelper
	{
		private readonly IUserResourceService _resourceService;
		private readonly IUserProvider _user;
		private readonly Organization _organization;
		private readonly IResourceViewIndex _resourceViewIndex;

		public TemplatesResourceHelper(IUserResourceService resourceService, IUserProvider user, Organization organization, IResourceViewIndex resourceViewIndex)
		{
			_resourceService = resourceService;
			_user = user;
			_organization = organization;
			_resourceViewIndex = resourceViewIndex;
		}

		/// <summary>
		/// The template explorer's tree: the expression templates the user sees (none from other
		/// users' personal folders), in their folders as <see cref="HierarchizeMenu"/> arranges
		/// them; folders first, then templates by name, each node with its children loaded.
		/// </summary>
		public IEnumerable<TreeViewNode> GetAllNodes()
		{
			var templates = _resourceService.SearchAllResources(_organization.TypedId,
					new CachedResourceTypeFilter(Pelvazo.Query.QueryParts.ExpressionTemplate.ExpressionTemplateTypeName))
				.Where(r => r.Properties.NotInOtherPersonalFolders(_user.User));
			return FolderChildren(HierarchizeMenu(templates, false));
		}

		private IEnumerable<TreeViewNode> FolderChildren(TemplateTreeFolderNode folder)
		{
			var folders = folder.ChildrenFolders.Values.Select(f =>
			{
				var node = Node(f.ResourceProperties);
				node._children.AddRange(FolderChildren(f));
				return node;
			});
			var templates = folder.ChildrenTemplates.Values.OrderBy(t => t.Name.Value).Select(t => Node(t.Properties));
			return folders.Concat(templates).ToList();
		}

		private TemplateExplorerResourceTreeNode Node(ResourceProperties properties) => new TemplateExplorerResourceTreeNode
		{
			Text = properties.Name.Value,
			NodeId = properties.Id.ToString(),
			ToolTip = properties.Description.Value,
			ImageContentPath = _resourceViewIndex[ResourceTypeManager.GetResourceType(properties.ResourceType).Name].IconPath(properties),
			ResourceId = properties.Id.ToString(),
			ResourceType = properties.ResourceType,
			DefaultCultureName = properties.Name.DefaultCultureValue,
			LocalizedResourceTypeName = ResourceTypeManager.GetLocalizedResourceTypeName(properties.ResourceType),
			Populated = true
		};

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
