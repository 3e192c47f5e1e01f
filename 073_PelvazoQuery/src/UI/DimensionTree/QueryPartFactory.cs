/*
 * Turns the dimension tree nodes of a drop into query parts by visiting each node with a private
 * visitor. The visitor calls back into the factory for the cube definition and for resources read
 * for the current user. GetQueryParts flattens the per-node results in drop order, and GetSets
 * then groups that sequence into sets, so the order of the nodes decides which components merge.
 * The cube definition is fetched once per factory, on first need, and only when a level, member or
 * named set is dropped.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query.UI.DimensionTree
{
    /// <summary>
    /// Makes the query parts for dimension tree nodes dropped on a query of one cube connection:
    /// each cube object by its unique name (with the hierarchy the cube gives it), the portal's own
    /// calculated members and named sets as references to their resources, read for the current user.
    /// Nodes that stand for no query part (the cube, folders, time functions, search) give none.
    /// </summary>
    public class QueryPartFactory : IQueryPartFactory
    {
        private readonly CurrentUserResourceService _resourceService;
        private readonly ICubeConnectionInfo _connection;
        /// <summary>
        /// Stays null until CubeDefinition first needs it, then holds the same definition object
        /// for the factory's lifetime.
        /// </summary>
        private ICubeDefinition _cubeDefinition;

        public QueryPartFactory(CurrentUserResourceService resourceService, ICubeConnectionInfo connection)
        {
            _resourceService = resourceService;
            _connection = connection;
        }

        /// <summary>
        /// Loaded on first use with ??=, so a drop of only dimensions, hierarchies, measures or
        /// portal resources never fetches the definition.
        /// </summary>
        private ICubeDefinition CubeDefinition => _cubeDefinition ??= CubeDefinitionFactory.GetCubeDef(_connection);

        public IEnumerable<IQueryPart> GetQueryParts(QueryPartDropInfo dropInfo)
        {
            var visitor = new QueryPartVisitor(this);
            // ToList runs the visitor at once, so resources are read and the cube definition is
            // loaded during this call rather than when the result is enumerated later; a node that
            // gives None adds nothing.
            return dropInfo.DimensionTreeNodes.SelectMany(node => node.Accept(visitor)).ToList();
        }

        /// <summary>
        /// The dropped parts as sets: a set stays as it is, set components next to each other
        /// (members, measures...) go into one member set.
        /// </summary>
        public SetList GetSets(QueryPartDropInfo dropInfo)
        {
            var sets = new List<ISet>();
            // Holds set components that are waiting to be closed into one member set; the next set
            // or the end of the parts closes them.
            var components = new List<ISetComponent>();
            // For parts c1, c2, set s, c3, the result is [MemberSet(c1, c2), s, MemberSet(c3)]; a
            // part that is neither a set nor a component is dropped silently.
            foreach (var part in GetQueryParts(dropInfo))
            {
                if (part is ISet set)
                {
                    if (components.Count > 0)
                    {
                        // A copy is taken because the same list is cleared and reused for the next
                        // run of components.
                        sets.Add(new MemberSet(components.ToList()));
                        components.Clear();
                    }
                    sets.Add(set);
                }
                else if (part is ISetComponent component)
                {
                    components.Add(component);
                }
            }
            if (components.Count > 0)
            {
                // The list is not used after this, so it is handed over without a copy.
                sets.Add(new MemberSet(components));
            }
            return new SetList(sets);
        }

        private T ReadResource<T>(Guid resourceId) where T : Resource
        {
            // The direct cast throws InvalidCastException when the resource under that id is of
            // another type.
            return (T)_resourceService.GetResourceForRead(resourceId);
        }

        private sealed class QueryPartVisitor : IDimensionTreeNodeVisitor<IEnumerable<IQueryPart>>
        {
            /// <summary>
            /// One shared empty array serves every node kind that stands for no query part.
            /// </summary>
            private static readonly IQueryPart[] None = Array.Empty<IQueryPart>();
            private readonly QueryPartFactory _factory;

            public QueryPartVisitor(QueryPartFactory factory)
            {
                _factory = factory;
            }

            private ICubeDefinition CubeDefinition => _factory.CubeDefinition;

            /// <summary>
            /// The part's dimensionality is the hierarchy the cube gives its object (none when the cube
            /// doesn't know the object).
            /// </summary>
            private static IQueryPart InHierarchy(QueryObjectBase part, string hierarchyUniqueName)
            {
                // The callers look up the object with ?., so an object the cube definition doesn't
                // know arrives here as null, and the part keeps its dimensionality unchanged.
                if (hierarchyUniqueName != null)
                {
                    part.Dimensionality.Add(hierarchyUniqueName);
                }
                return part;
            }

            public IEnumerable<IQueryPart> Cube(CubeNodeSpecifier node) => None;

            public IEnumerable<IQueryPart> Dimension(DimensionNodeSpecifier node) =>
                new IQueryPart[] { new QueryParts.Dimension(node.UniqueName) };

            public IEnumerable<IQueryPart> Hierarchy(HierarchyNodeSpecifier node) =>
                new IQueryPart[] { new QueryParts.Hierarchy(node.UniqueName) };

            /// <summary>
            /// Levels take their hierarchy from HierarchyUniqueName, while members and named sets
            /// take it from Hierarchy.
            /// </summary>
            public IEnumerable<IQueryPart> Level(LevelNodeSpecifier node) =>
                new IQueryPart[] { InHierarchy(new QueryParts.Level(node.UniqueName), CubeDefinition.GetLevel(node.UniqueName)?.HierarchyUniqueName) };

            public IEnumerable<IQueryPart> Member(MemberNodeSpecifier node) =>
                new IQueryPart[] { InHierarchy(new QueryParts.Member(node.UniqueName), CubeDefinition.GetMember(node.UniqueName)?.Hierarchy) };

            public IEnumerable<IQueryPart> Measure(MeasureNodeSpecifier node) =>
                new IQueryPart[] { new QueryParts.Measure(node.UniqueName) };

            /// <summary>
            /// The resource is read when the node is visited, not when the query runs, and it is
            /// wrapped as a reference marked Persisted.
            /// </summary>
            public IEnumerable<IQueryPart> PelvazoCalculatedMember(PelvazoCalculatedMemberNodeSpecifier node) =>
                new IQueryPart[]
                {
                    new PelvazoCalculatedMemberInstance(new ResourceReference<QueryParts.PelvazoCalculatedMember>(
                        _factory.ReadResource<QueryParts.PelvazoCalculatedMember>(node.ResourceId), ResourceReferenceType.Persisted))
                };

            public IEnumerable<IQueryPart> PelvazoNamedSet(PelvazoNamedSetNodeSpecifier node) =>
                new IQueryPart[]
                {
                    new PelvazoNamedSetInstance(new ResourceReference<QueryParts.PelvazoNamedSet>(
                        _factory.ReadResource<QueryParts.PelvazoNamedSet>(node.ResourceId), ResourceReferenceType.Persisted))
                };

            public IEnumerable<IQueryPart> DisplayFolder(DisplayFolderNodeSpecifier node) => None;

            /// <summary>
            /// Measure groups are named by MeasureGroupName rather than by a unique name.
            /// </summary>
            public IEnumerable<IQueryPart> MeasureGroup(MeasureGroupNodeSpecifier node) =>
                new IQueryPart[] { new QueryParts.MeasureGroup(node.MeasureGroupName) };

            public IEnumerable<IQueryPart> NamedSet(NamedSetNodeSpecifier node) =>
                new IQueryPart[] { InHierarchy(new QueryParts.NamedSet(node.UniqueName), CubeDefinition.GetNamedSet(node.UniqueName)?.Hierarchy) };

            public IEnumerable<IQueryPart> DimensionAttribute(DimensionAttributeNodeSpecifier node) =>
                new IQueryPart[] { new QueryParts.DimensionAttribute(node.UniqueName) };

            public IEnumerable<IQueryPart> MemberPropertiesFolder(MemberPropertiesFolderNodeSpecifier node) => None;

            /// <summary>
            /// A member property is identified by the unique name of its level together with the
            /// property name.
            /// </summary>
            public IEnumerable<IQueryPart> MemberProperty(MemberPropertyNodeSpecifier node) =>
                new IQueryPart[] { new QueryParts.MemberProperty(node.LevelUniqueName, node.PropertyName) };

            /// <summary>
            /// Folders, time functions and search nodes only group or find other nodes, so dropping
            /// one adds nothing to the query.
            /// </summary>
            public IEnumerable<IQueryPart> TimeFunctionsFolder(TimeFunctionsFolderNodeSpecifier node) => None;

            public IEnumerable<IQueryPart> TimeFunction(TimeFunctionNodeSpecifier node) => None;

            public IEnumerable<IQueryPart> Search(SearchNodeSpecifier node) => None;
        }
    }
}
