/*
 * Serves the template resource tree as JSON. GetTemplates takes the top-level nodes from
 * TemplatesResourceHelper and converts each one recursively with BuildNode. Each resulting
 * TemplateExplorerNode wraps a ResourceReferenceViewModel together with its already converted
 * children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.TreeViews.ResourceExplorers;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controls.TreeViews;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Mvc;

namespace GarmeFen.Portal.Controllers
{
	[TypeScriptService]
    public class TemplateExplorerController : Controller
    {
        private readonly TemplatesResourceHelper _templatesResourceHelper;
        private readonly IContentUrlResolver _contentUrlResolver;
        private readonly IResourceTypeInfoManager _resourceTypeInfoManager;

        public TemplateExplorerController(TemplatesResourceHelper templatesResourceHelper, IContentUrlResolver contentUrlResolver, IResourceTypeInfoManager typeInfoManager)
        {
            _templatesResourceHelper = templatesResourceHelper;
            _contentUrlResolver = contentUrlResolver;
            _resourceTypeInfoManager = typeInfoManager;
        }

        public JsonNetResult<List<TemplateExplorerNode>> GetTemplates()
        {
            var templates = _templatesResourceHelper.GetAllNodes().Select(BuildNode).ToList();

            return JsonNetResult.Create(templates);
        }
        
        /// <summary>
        /// Casts each node to TemplateExplorerResourceTreeNode, so any other node type throws
        /// InvalidCastException. Children are converted first, depth first, so that HasChildren can
        /// be read from the converted list.
        /// </summary>
        private TemplateExplorerNode BuildNode(TreeViewNode oldNode)
        {
            var node = (TemplateExplorerResourceTreeNode)oldNode;

            var children = node._children.Select(BuildNode).ToList();

            // The node's ResourceId goes through new Guid(...), and the icon URL is resolved from
            // the node's image content path. Folder path and designer URL stay null. IsContainer
            // comes from the resource type registry, not from whether the node has children, so an
            // empty folder still counts as a container.
            return new TemplateExplorerNode(
                new ResourceReferenceViewModel
                {
                    ResourceId = new Guid(node.ResourceId),
                    ResourceType = node.ResourceType,
                    Name = node.Text,
                    Description = node.ToolTip,
                    FolderPathWithName = null,
                    DesignerUrl = null,
                    IconUrl = _contentUrlResolver.Create(node.ImageContentPath),
                    HasChildren = children.Any(),
                    IsContainer = _resourceTypeInfoManager.GetTypeInfo(node.ResourceType).IsContainer
                })
            {
                // Replaces the empty list set by the constructor with the converted children.
                Children = children
            };
        }
    }

    [UsedInTypeScript]
    public class TemplateExplorerNode
    {
        public ResourceReferenceViewModel Resource { get; }

        public List<TemplateExplorerNode> Children { get; set; }

        public TemplateExplorerNode(ResourceReferenceViewModel resource)
        {
            Resource = resource;
            // Children starts as an empty list, so it is not null unless a caller later assigns
            // null.
            Children = new List<TemplateExplorerNode>();
        }
    }
}
