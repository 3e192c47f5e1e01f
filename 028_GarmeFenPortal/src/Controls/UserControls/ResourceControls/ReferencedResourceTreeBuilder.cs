/*
 * Turns resource references into a forest of tree nodes. Build makes one node per reference. It
 * uses the resource's properties when the resource still exists, or the reference's stored name,
 * folder and type when it does not, and it attaches the dependents. Hierarchize then sorts the
 * nodes by path and walks them with a cursor that climbs Parent links. Each node is grafted under
 * the nearest ancestor, and any intermediate folders it needs are created. Nodes with the same Id
 * are merged rather than added twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using Pelvazo.Collections.Trees;
using Pelvazo.Text;
using Newtonsoft.Json;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
	public class ReferencedResourceTreeBuilder : IReferencedResourceTreeBuilder
	{
		private readonly IReferencesProvider referencesProvider;
		private readonly IResourcePathLoader resourcePathLoader;
		private readonly IResourceTypeInfoManager resourceTypeInfoManager;
		private readonly IResourcePathFactory pathFactory;
		private readonly IResourcePathEncoder resourcePathEncoder;
		private readonly IInsecureResourceService insecureResourceService;
		private readonly IResourceAncestryService resourceAncestryService;
		private readonly IOrganization organization;

		public ReferencedResourceTreeBuilder(
			[NotNull] IReferencesProvider referencesProvider,
			[NotNull] IResourcePathLoader resourcePathLoader,
			[NotNull] IResourceTypeInfoManager resourceTypeInfoManager,
			[NotNull] IResourcePathFactory pathFactory,
			[NotNull] IResourcePathEncoder resourcePathEncoder,
			[NotNull] IInsecureResourceService insecureResourceService,
			[NotNull] IResourceAncestryService resourceAncestryService,
			[NotNull] IOrganization organization)
		{
			this.referencesProvider = referencesProvider;
			this.resourcePathLoader = resourcePathLoader;
			this.resourceTypeInfoManager = resourceTypeInfoManager;
			this.pathFactory = pathFactory;
			this.resourcePathEncoder = resourcePathEncoder;
			this.insecureResourceService = insecureResourceService;
			this.resourceAncestryService = resourceAncestryService;
			this.organization = organization;
		}

		public IEnumerable<ReferencedResourceTreeNode> Build()
		{
			var allReferences = this.referencesProvider.GetAllReferences();
			var dependents = this.referencesProvider.GetDependents();

			return Hierarchize(allReferences.Select(reference => this.ReferencedResourceTreeNode(reference, dependents)));
		}

		private class RootNode : ReferencedResourceTreeNode
		{
		}

		/// <summary>
		/// Sorting puts a container before everything inside it, so a node's ancestors are already
		/// on the cursor's Parent chain when it arrives. The while loop cannot climb past the root,
		/// because IsAncestor always accepts the root.
		/// </summary>
		private IEnumerable<ReferencedResourceTreeNode> Hierarchize(IEnumerable<ReferencedResourceTreeNode> nodes)
		{
			var incomingNodes = nodes.OrderBy(n => n).ToList();
			var root = new RootNode();
			var currentNode = (ReferencedResourceTreeNode)root;

			foreach (var node in incomingNodes)
			{
				while (!IsAncestor(currentNode, node))
				{
					currentNode = currentNode.Parent;
				}
				// Graft returns the node as placed, or the existing node it merged into, so the
				// next node is first tried as its descendant.
				currentNode = Graft(node, currentNode);
			}

			return root.Children;
		}

		/// <summary>
		/// When both nodes carry properties, the ancestry service decides by Id. If either lacks
		/// properties, the parent must match by path and also be a container type.
		/// </summary>
		private bool IsAncestor(ReferencedResourceTreeNode parentNode, ReferencedResourceTreeNode node)
		{
			if (parentNode is RootNode)
			{
				return true;
			}
			if (parentNode.ResourceProperties !=  null && node.ResourceProperties != null)
			{
				return this.resourceAncestryService.AncestryProperties(node.ResourceProperties)
				   .Any(properties => properties.Id == parentNode.ResourceProperties.Id);
			}

			return NodePathStartsWithParentPath(parentNode, node) && IsContainerType(parentNode.ResourceTypeName);
		}

		private static bool NodePathStartsWithParentPath(ReferencedResourceTreeNode parentNode, ReferencedResourceTreeNode node)
		{
			// For a parent named B under path A, parentPath is [A, B]. A node under [A, B, C]
			// matches on its first two segments, ignoring case. A node with a shorter path yields
			// too few segments and never matches.
			var parentPath = parentNode.ParentPath.Path.Append(parentNode.LocalizableName.DefaultCultureValue).ToList();
			return node.ParentPath.Path.Take(parentPath.Count())
				   .SequenceEqual(parentPath, StringComparer.OrdinalIgnoreCase);
		}

		private bool IsContainerType(string resourceTypeName)
		{
			var typeInfo = this.resourceTypeInfoManager.GetTypeInfo(resourceTypeName);
			return typeInfo.IsContainer;
		}

		/// <summary>
		/// Builds the chain of parents upward until a parent falls outside ancestor or the child
		/// has no parent path. It then attaches each link top-down, so missing intermediate folders
		/// appear between ancestor and child.
		/// </summary>
		private ReferencedResourceTreeNode Graft(ReferencedResourceTreeNode child, ReferencedResourceTreeNode ancestor)
		{
			if (child == null || !IsAncestor(ancestor, child))
			{
				return ancestor;
			}
			return AddOrMergeChild(Graft(ParentByPath(child), ancestor), child);
		}

		/// <summary>
		/// When an Id already exists, the incoming node is dropped and its children are merged into
		/// the existing node, recursively.
		/// </summary>
		private static ReferencedResourceTreeNode AddOrMergeChild(ReferencedResourceTreeNode parent, ReferencedResourceTreeNode child)
		{
			var existentChildNode = parent.FindChild(child.Id);
			if (existentChildNode != null)
			{
				foreach (var childNode in child.Children)
				{
					AddOrMergeChild(existentChildNode, childNode);
				}
				return existentChildNode;
			}

			parent.AddChild(child);
			return child;
		}

		/// <summary>
		/// An empty parent path marks a top-level node, and the null returned here ends Graft's
		/// recursion.
		/// </summary>
		private ReferencedResourceTreeNode ParentByPath(ReferencedResourceTreeNode child)
		{
			if (child.ParentPath.Path.None())
			{
				return null;
			}

			var parentResource = this.FindExistingParentResource(child);
			if (parentResource == null || !IsContainerType(parentResource.ResourceType))
			{
				// A parent that cannot be found, or that is not a container, is replaced by a
				// synthetic Folder node built from the path alone.
				return FakeFolderNode(child.ParentPath);
			}
			return NodeFromExistingResource(parentResource);
		}

		/// <summary>
		/// Nodes for missing references have no properties, so their parent is looked up by folder
		/// path; the others use the parent Id stored in their properties.
		/// </summary>
		private ResourceProperties FindExistingParentResource(ReferencedResourceTreeNode child)
		{
			if (child.ResourceProperties == null)
			{
				return this.resourcePathLoader.GetResourceProperties(child.ParentPath, organization);
			}
			return this.insecureResourceService.GetResourceProperties(child.ResourceProperties.Parent.Id);
		}

		/// <summary>
		/// The folder gets a fresh Guid on every call. It takes the path's last segment as its name
		/// and the rest as its own parent path, so grafting can recurse one level higher.
		/// </summary>
		private ReferencedResourceTreeNode FakeFolderNode(IResourcePath parentPath)
		{
			var path = parentPath.Path;
			return new ReferencedResourceTreeNode
			{
				Id = Guid.NewGuid(),
				LocalizableName = new LocalizableString(path.Last()),
				ParentPath = Path(path.SkipLast(1).ToList<string>()),
				ResourceTypeName = "Folder",
				IconPath = ResourceViewIndex.Static["Folder"].IconPath()
			};
		}

		/// <summary>
		/// Dependents are set only on nodes made from references; parent nodes created during
		/// grafting keep the empty default.
		/// </summary>
		private ReferencedResourceTreeNode ReferencedResourceTreeNode(
			IResourceReference reference, ILookup<Guid, Resource> dependents) =>
			reference.ResourceProperties != null
				? Referenced(NodeFromExistingResource(reference.ResourceProperties), dependents)
				: NodeFromMissingReference(reference, dependents);

		private static ReferencedResourceTreeNode Referenced(
			ReferencedResourceTreeNode node, ILookup<Guid, Resource> dependents)
		{
			node.Dependents = Dependents(dependents, node.Id);
			return node;
		}

		private ReferencedResourceTreeNode NodeFromMissingReference(
			IResourceReference reference, ILookup<Guid, Resource> allReferences) =>
			new()
			{
				Id = reference.Id,
				LocalizableName = reference.Name,
				Description = reference.Description?.Value,
				ParentPath = this.resourcePathEncoder.ParsePath(reference.FolderPath),
				ResourceTypeName = reference.ResourceTypeName,
				IconPath = ResourceViewIndex.Static[reference.ResourceTypeName].IconPath(),
				Dependents = Dependents(allReferences, reference.Id)
			};

		/// <summary>
		/// A lookup returns an empty sequence for an Id with no entries, so every reference node
		/// gets a non-null list.
		/// </summary>
		private static IEnumerable<DependentInfo> Dependents(
			ILookup<Guid, Resource> dependents, Guid referenceId)
		{
			var referenceDependents = dependents[referenceId];
			return referenceDependents.Select(DependentInfo);
		}

		private static DependentInfo DependentInfo(Resource resource) =>
			new()
			{
				Name = resource.Name.Value,
				Id = resource.Id
			};

		private IResourcePath Path(IReadOnlyCollection<string> path) =>
			new AbsoluteResourcePath(path, this.resourcePathEncoder.EscapePath(path));

		private ReferencedResourceTreeNode NodeFromExistingResource(ResourceProperties properties) =>
			new()
			{
				Id = properties.Id,
				LocalizableName = properties.Name,
				Description = properties.Description.Value,
				ParentPath = ParentPath(properties),
				ResourceTypeName = properties.ResourceType,
				IconPath = ResourceViewIndex.Static[properties.ResourceType].IconPath(properties),
				MappedResource = new ResourceInfo
				{
					ResourceId = properties.Id,
					LocalizedPath = this.resourceAncestryService.LocalizedResourcePath(properties),
					Name = properties.Name.Value
				},
				ResourceProperties = properties
			};

		/// <summary>
		/// Drops the resource's own name from its full path; for example, [A, B, Report] becomes
		/// [A, B].
		/// </summary>
		private IResourcePath ParentPath(ResourceProperties properties)
		{
			var path = this.pathFactory.Create(properties).Path;
			return Path(path.SkipLast(1).ToList());
		}
	}

	/// <summary>
	/// Parent, LocalizableName and ResourceProperties are hidden from both serializers, so
	/// serialized output nests only downward through Children.
	/// </summary>
	public class ReferencedResourceTreeNode : IComparable<ReferencedResourceTreeNode>,
		IBiTreeNode<ReferencedResourceTreeNode>,
		IBiTreeNode<ReferencedResourceTreeNode, ReferencedResourceTreeNode>,
		ITreeNode<ReferencedResourceTreeNode>
	{
		public Guid Id { get; set; }
		public string Name => LocalizableName.Value;
		[ScriptIgnore, JsonIgnore]
		public ReferencedResourceTreeNode Parent { get; set; }
		public string Description { get; set; }
		public string ResourceTypeName { get; set; }
		public ContentPath IconPath { get; set; }
		public IResourcePath ParentPath { get; set; }
		public IEnumerable<ReferencedResourceTreeNode> Children => _children;
		public IEnumerable<DependentInfo> Dependents { get; set; } = Enumerable.Empty<DependentInfo>();
		public ResourceInfo MappedResource { get; set; }

		public int CompareTo(ReferencedResourceTreeNode other) => string.CompareOrdinal(ComparisonString, other.ComparisonString);

		[ScriptIgnore, JsonIgnore]
		private string ComparisonString => (ParentPath.Path
		   .Append(LocalizableName.DefaultCultureValue)
		   .Join("\\") + "." + ResourceTypeName).ToUpperInvariant();

		[ScriptIgnore, JsonIgnore]
		public LocalizableString LocalizableName { get; set; }

		private readonly ReferencedResourceTreeNodesCollection _children =
			new ReferencedResourceTreeNodesCollection();

		/// <summary>
		/// Setting the back-pointer is what lets Hierarchize climb from a grafted node to its
		/// ancestors.
		/// </summary>
		public void AddChild(ReferencedResourceTreeNode child)
		{
			_children.Add(child);
			child.Parent = this;
		}

		public ReferencedResourceTreeNode FindChild(Guid childId) =>
			this._children.Get(childId);

		[ScriptIgnore, JsonIgnore]
		public ResourceProperties ResourceProperties { get; set; }

		/// <summary>
		/// The collection is keyed by node Id, so FindChild looks up by Id, and adding a second
		/// child with the same Id throws.
		/// </summary>
		private class ReferencedResourceTreeNodesCollection : System.Collections.ObjectModel.KeyedCollection<Guid, ReferencedResourceTreeNode>
		{
			protected override Guid GetKeyForItem(ReferencedResourceTreeNode item) => item.Id;
		}
	}

	public class ResourceInfo
	{
		public Guid ResourceId { get; set; }
		public string Name { get; set; }
		public string LocalizedPath { get; set; }
	}

	[UsedInTypeScript]
	public class ResourceValidatingTreeNode : ResourceTreeNode
	{
		public bool UsesTabularConnection { get; set; }
		public IList<ResourceTreeNode> SupportingResources { get; private set; } = new List<ResourceTreeNode>();
	}
}
