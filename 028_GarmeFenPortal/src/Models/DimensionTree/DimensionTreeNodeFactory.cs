/*
 * Builds the display node for one dimension tree node specifier by double dispatch. CreateNode
 * reads the cube definition of the injected connection and passes a new NodeVisitor to the
 * specifier's Accept, and the visitor method for that specifier kind returns the caption,
 * description, icon URL and populated flag. Cube objects are looked up in the cube definition,
 * while stored calculated members, named sets, time function folders and templates are read as
 * resources for the current user. Icons go from a DimensionTreeImage through the image path
 * provider and then the content URL resolver.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.TreeViews;
using GarmeFen.Portal.Controls.TreeViews.DimensionTrees;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.UI.DimensionTree;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Models.DimensionTree
{
    /// <summary>
    /// Builds the browser node (caption, description, icon) for a node specifier of one cube
    /// connection, reading the cube definition and, for stored calculated members, named sets and
    /// time functions, the resources. Leaf nodes come back populated.
    /// </summary>
    [InstancePerDependency]
    public class DimensionTreeNodeFactory : IDimensionTreeNodeFactory
    {
        /// <summary>
        /// Every node this factory builds reads the cube definition of this one connection.
        /// </summary>
        private readonly ICubeConnectionInfo connection;
        private readonly IDimensionTreeImagePathProvider imagePathProvider;
        private readonly IContentUrlResolver contentUrlResolver;

        public DimensionTreeNodeFactory(ICubeConnectionInfo connection, IDimensionTreeImagePathProvider imagePathProvider, IContentUrlResolver contentUrlResolver)
        {
            this.connection = connection;
            this.imagePathProvider = imagePathProvider;
            this.contentUrlResolver = contentUrlResolver;
        }

        public DimensionTreeNode CreateNode(IDimensionTreeNodeSpecifier id)
        {
            // The cube definition is fetched again on each call. No visitor method sets Id, so it
            // is stamped here after the visitor returns.
            var node = id.Accept(new NodeVisitor(this, CubeDefinitionFactory.GetCubeDef(connection)));
            node.Id = id;
            return node;
        }

        private string IconUrl(DimensionTreeImage image) => IconUrl(imagePathProvider.ImagePath(image));

        /// <summary>
        /// A null path gives a null URL without calling the resolver, so an image with no path, or
        /// a template with no image, leaves the node without an icon.
        /// </summary>
        private string IconUrl(ContentPath path) => path == null ? null : contentUrlResolver.Create(path);

        private class NodeVisitor : IDimensionTreeNodeVisitor<DimensionTreeNode>
        {
            /// <summary>
            /// Compared by exact string equality to pick the measure dimension icon over the plain
            /// dimension icon.
            /// </summary>
            private const string MeasuresUniqueName = "[Measures]";
            private readonly DimensionTreeNodeFactory factory;
            private readonly ICubeDefinition cubeDef;

            public NodeVisitor(DimensionTreeNodeFactory factory, ICubeDefinition cubeDef)
            {
                this.factory = factory;
                this.cubeDef = cubeDef;
            }

            /// <summary>
            /// A null cube object gives a node with null caption and description rather than an
            /// exception.
            /// </summary>
            private DimensionTreeNode Node(ICubeObject cubeObject, DimensionTreeImage image, bool leaf = false) =>
                Node(cubeObject?.Caption, cubeObject?.Description, image, leaf);

            private DimensionTreeNode Node(string caption, string description, DimensionTreeImage image, bool leaf = false) =>
                new DimensionTreeNode { Caption = caption, Description = description, IconUrl = factory.IconUrl(image), IsPopulated = leaf };

            /// <summary>
            /// Only the icon and populated flag of the given node are kept, and the caption,
            /// description and folder path come from the resource. When the lookup returns null,
            /// those three are null.
            /// </summary>
            private static DimensionTreeNode ResourceNode(Guid resourceId, DimensionTreeNode node)
            {
                var resource = CurrentUserResourceService.Static.GetResourceForRead(resourceId);
                return new PelvazoResourceDimensionTreeNode
                {
                    Caption = resource?.Name.Value,
                    Description = resource?.Description.Value,
                    IconUrl = node.IconUrl,
                    IsPopulated = node.IsPopulated,
                    ResourcePath = resource?.Properties.LocalizedFolderPathWithName
                };
            }

            public DimensionTreeNode Cube(CubeNodeSpecifier node) =>
                Node(cubeDef.Caption, cubeDef.Description, DimensionTreeImage.Cube);

            public DimensionTreeNode Dimension(DimensionNodeSpecifier node) =>
                Node(cubeDef.GetDimension(node.UniqueName),
                    node.UniqueName == MeasuresUniqueName ? DimensionTreeImage.MeasureDimension : DimensionTreeImage.Dimension);

            public DimensionTreeNode Hierarchy(HierarchyNodeSpecifier node)
            {
                var hierarchy = cubeDef.GetHierarchy(node.UniqueName);
                // Attribute hierarchies get the attribute icon, and every other origin gets the
                // hierarchy icon.
                return Node(hierarchy, hierarchy.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy
                    ? DimensionTreeImage.Attribute
                    : DimensionTreeImage.Hierarchy);
            }

            /// <summary>
            /// The attribute specifier is passed on as a hierarchy specifier, so attributes share
            /// the hierarchy lookup and icon choice.
            /// </summary>
            public DimensionTreeNode DimensionAttribute(DimensionAttributeNodeSpecifier node) => Hierarchy(node);

            public DimensionTreeNode Level(LevelNodeSpecifier node)
            {
                var level = cubeDef.GetLevel(node.UniqueName);
                // Depth counts from 1 when the hierarchy has no All level; 6 and deeper share Level6.
                var depth = level.LevelNumber + (cubeDef.GetHierarchy(level.HierarchyUniqueName).HasAllLevel ? 0 : 1);
                // The icon is the enum value Level0 plus the depth. For example, level number 2 in
                // a hierarchy with an All level gives depth 2 and Level2; level number 0 without
                // an All level gives depth 1 and Level1; level number 7 gives Level6.
                var image = DimensionTreeImage.Level0 + Math.Min(depth, 6);
                // The All level shows the generic members label, not its "(All)" caption.
                var caption = level.Caption == "(All)" ? TreeViewText.Label_Members : level.Caption;
                return Node(caption, level.Description, image);
            }

            public DimensionTreeNode Member(MemberNodeSpecifier node)
            {
                var member = cubeDef.GetMember(node.UniqueName);
                // The source is checked before the member type, so a Pelvazo-sourced member is a
                // leaf only when it has no children, whatever its type.
                if (member.ObjectSource == ObjectSource.Pelvazo)
                {
                    return Node(member, DimensionTreeImage.PelvazoCalculatedMember, member.ChildCount == 0);
                }
                // Server formula members are leaves.
                return member.Type == PelvazoMemberType.Formula
                    ? Node(member, DimensionTreeImage.CalculatedMember, true)
                    : Node(member, DimensionTreeImage.Member, member.ChildCount == 0);
            }

            public DimensionTreeNode Measure(MeasureNodeSpecifier node)
            {
                var measure = cubeDef.GetMeasure(node.UniqueName);
                // The source is checked before IsCalculated, so a calculated Pelvazo measure still
                // gets the Pelvazo icon. Every measure node is a leaf.
                var image = measure.ObjectSource == ObjectSource.Pelvazo
                    ? DimensionTreeImage.PelvazoCalculatedMeasure
                    : measure.IsCalculated ? DimensionTreeImage.CalculatedMeasure : DimensionTreeImage.Measure;
                return Node(measure, image, true);
            }

            /// <summary>
            /// The base node is not marked as a leaf, so stored calculated members and named sets
            /// come back expandable, with text from the resource rather than the cube.
            /// </summary>
            public DimensionTreeNode PelvazoCalculatedMember(PelvazoCalculatedMemberNodeSpecifier node) =>
                ResourceNode(node.ResourceId, Node(null, null, DimensionTreeImage.PelvazoCalculatedMember));

            public DimensionTreeNode PelvazoNamedSet(PelvazoNamedSetNodeSpecifier node) =>
                ResourceNode(node.ResourceId, Node(null, null, DimensionTreeImage.PelvazoNamedSet));

            public DimensionTreeNode DisplayFolder(DisplayFolderNodeSpecifier node)
            {
                // Any folder type other than the three named ones gets the plain folder icon.
                var image = node.FolderType == DisplayFolderType.Measures
                    ? DimensionTreeImage.MeasureFolder
                    : node.FolderType == DisplayFolderType.Hierarchies ? DimensionTreeImage.HierarchyFolder
                    : node.FolderType == DisplayFolderType.SetsAndCalculatedMeasures ? DimensionTreeImage.NamedSetFolder
                    : DimensionTreeImage.Folder;
                // The caption is the last part of the folder path ("A\B" shows "B").
                return Node(node.FolderPath.Split('\\').Last(), null, image);
            }

            public DimensionTreeNode MeasureGroup(MeasureGroupNodeSpecifier node) =>
                Node(cubeDef.GetMeasureGroup(node.MeasureGroupName), DimensionTreeImage.MeasureGroup);

            public DimensionTreeNode NamedSet(NamedSetNodeSpecifier node)
            {
                var namedSet = cubeDef.GetNamedSet(node.UniqueName);
                // Server named sets are leaves; other named sets can be expanded.
                return namedSet.ObjectSource == ObjectSource.AnalysisServices
                    ? Node(namedSet, DimensionTreeImage.NamedSet, true)
                    : Node(namedSet, DimensionTreeImage.PelvazoNamedSet);
            }

            public DimensionTreeNode MemberPropertiesFolder(MemberPropertiesFolderNodeSpecifier node) =>
                Node(TreeViewText.Label_MemberProperties, TreeViewText.Label_MemberPropertiesDescription, DimensionTreeImage.Folder);

            /// <summary>
            /// A member property is looked up by its level and property name, and is always a leaf.
            /// </summary>
            public DimensionTreeNode MemberProperty(MemberPropertyNodeSpecifier node) =>
                Node(cubeDef.GetMemberProperty(node.LevelUniqueName, node.PropertyName), DimensionTreeImage.MemberProperty, true);

            public DimensionTreeNode TimeFunctionsFolder(TimeFunctionsFolderNodeSpecifier node)
            {
                // The top folder (empty id) is the hierarchy's time functions folder; the others
                // are the template folders below it.
                if (node.FolderId == Guid.Empty)
                {
                    return Node(TreeViewText.Label_TimeFunctionsFolder, null, DimensionTreeImage.FunctionFolder);
                }
                // Template folders are resources read for the current user. A null result leaves
                // the caption and description null but keeps the function folder icon.
                var folder = CurrentUserResourceService.Static.GetResourceForRead(node.FolderId);
                return Node(folder?.Name.Value, folder?.Description.Value, DimensionTreeImage.FunctionFolder);
            }

            public DimensionTreeNode TimeFunction(TimeFunctionNodeSpecifier node)
            {
                var template = CurrentUserResourceService.Static.GetResourceForRead(node.ResourceId);
                // The node is built with no image and its icon is then replaced by the image of
                // the template's type. A missing resource, or one that is not an
                // ExpressionTemplate, gives a null path and so no icon.
                var functionNode = Node(template?.Name.Value, template?.Description.Value, DimensionTreeImage.None, true);
                functionNode.IconUrl = factory.IconUrl((template as ExpressionTemplate)?.Type.GetImagePath());
                return functionNode;
            }

            /// <summary>
            /// A leaf whose caption is the search prompt text.
            /// </summary>
            public DimensionTreeNode Search(SearchNodeSpecifier node) =>
                Node(TreeViewText.Label_TypeHereToSearch, null, DimensionTreeImage.MemberSearch, true);
        }
    }
}
