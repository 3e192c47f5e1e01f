/*
 * Exposes six assistant tools for finding model servers and their databases, reading a cube's
 * schema as a text tree, looking up schema nodes, listing a measure group's related dimensions and
 * listing a level's members. Every schema tool first turns a ConnectionIdentifier into a cube
 * connection with ResolveConnection. It then loads the cube definition and, where needed, builds a
 * dimension tree from it. Node lookups flatten that tree with Enumerate and filter it with
 * MatchNodes. Lists are capped at MaxSearchResults, and HasMore is computed by fetching one extra
 * item.
 */
namespace GarmeFen.Portal.Copilot
{
    using System;

    using System.Collections.Generic;
    using System.ComponentModel;

    using System.Linq;

    using Core.Copilot;
    using Core.Resources.DataSources;

    using Pelvazo.Web.Core.Copilot;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Security;
    using Microsoft.Extensions.AI;
    using Pelvazo.Olap;
    using Pelvazo.Olap.Adomd;
    using Resources.DataSources;
    using Resources.Olap.Connection.Amo;
    using Pelvazo.Query;
    using Pelvazo.Text;

    using Pelvazo.CubeModel;

    using Pelvazo.Query.CubeModel;

    using Pelvazo.Query.UI.DimensionTree;

    using Pelvazo.Security;

    /// <summary>
    /// Registered as one shared instance exposed as ICopilotToolSource, so all requests use the
    /// same injected dependencies; no per-request state is kept in fields.
    /// </summary>
    [SingleInstance(As = new[ ] { typeof(ICopilotToolSource) })]
    public class CubeDefinitionCopilotTools : ICopilotToolSource
    {
        public CubeDefinitionCopilotTools(
            IAnalysisCopilotTools analysisTools,
            IInsecureServerConnectionInfoResolver serverConnectionResolver,
            IAdomdDataManagerFactory dataManagerFactory,
            IAmoDataManagerFactory amoDataManagerFactory,
            IDimensionTreeBuilder treeBuilder,
            ICubeDefinitionFactory cubeDefinitionFactory,
            IAllAnalysisServicesConnectionProvider connectionProvider,
            IAmoServerDataManager amoServerDataManager,
            IOrganizationSource organizationSource)
        {
            this.analysisTools = analysisTools;
            this.serverConnectionResolver = serverConnectionResolver;
            this.dataManagerFactory = dataManagerFactory;
            this.amoDataManagerFactory = amoDataManagerFactory;
            this.treeBuilder = treeBuilder;
            this.cubeDefinitionFactory = cubeDefinitionFactory;
            this.connectionProvider = connectionProvider;
            this.amoServerDataManager = amoServerDataManager;
            this.organizationSource = organizationSource;
        }

        // Each read builds a new array, and each tool property builds a new CopilotTool, so no
        // tool object is reused between reads. The array order is the order in which the tools are
        // offered.
        public CopilotTool[] Tools => new[ ]
            {ListAvailableServersTool, ListDatabasesTool, GetDimensionTreeTool, GetDimensionTreeNodeDetailsTool, GetRelatedDimensionsTool, GetMembersInLevelTool};

        // Offered only when context.IsApiRequest is true, as is ListDatabasesTool. The Description
        // tells the model to pair ModelServerResourceId with a database name, which is the
        // SpecificConnection form read by ResolveConnection.
        CopilotTool ListAvailableServersTool =>
            new CopilotTool(ListAvailableServers)
            {
                Caption = static delegate { return CopilotText.Tool_ListAvailableServers; },
                ShouldInclude = context => context.IsApiRequest,
                Description =
                    @"Lists the available model servers. 
Use the returned ModelServerResourceId together with a database name to construct a connection for other tools."
            };

        // Takes the current organization's TypedId, cast to Guid, as the key for the available
        // connection identifiers. It keeps those whose server info resolves and passes the
        // storage-type check, then maps each to its id and name.
        ServerInfo[] ListAvailableServers(CopilotContext context)
        {
            var orgId = organizationSource.Organization.TypedId;
            return connectionProvider
                .GetAvailableConnectionIdentifiers((Guid)orgId)
                .Where(
                    ci =>
                    {
                        // A null info drops that identifier from the list instead of failing the
                        // whole call.
                        var info = connectionProvider.GetServerConnectionInfo(ci.Id);
                        return info != null && ServerConnectionInfo.ShouldShowServerBasedOnStorageType(info);
                    })
                .Select(
                    ci => new ServerInfo
                    {
                        ModelServerResourceId = ci.Id,
                        Caption = ci.Name
                    })
                .ToArray();
        }

        CopilotTool ListDatabasesTool =>
            new CopilotTool(ListDatabases)
            {
                Caption = static delegate { return CopilotText.Tool_ListDatabases; },
                ShouldInclude = context => context.IsApiRequest,
                Description = "Lists the available databases on a model server."
            };

        // The server id must appear in the organization's available list before its connection
        // info is fetched. An id outside that list and an id with no info both end in the same
        // not-found error. Each catalog is then mapped to its name and caption.
        DatabaseInfo[] ListDatabases(CopilotContext context, Guid modelServerResourceId)
        {
            var serverConnectionInfo = IsAvailableServer(modelServerResourceId)
                ? connectionProvider.GetServerConnectionInfo(modelServerResourceId)
                : null;
            if (serverConnectionInfo == null)
                throw new InvalidToolUsageException("Could not find a valid model server for the provided ID.");

            var catalogs = amoServerDataManager.GetCatalogs(serverConnectionInfo);
            return catalogs
                .Select(
                    c => new DatabaseInfo
                    {
                        Name = c.Name,
                        Caption = c.Caption
                    })
                .ToArray();
        }

        // Offered when analysisTools.CanAccessOpenAnalysis allows it. The result is cached under
        // the key from GetDimensionTreeCacheKey and kept with ToolRetentionPolicy.Keep, so the
        // tree can be large yet is not rebuilt while the key is unchanged.
        CopilotTool GetDimensionTreeTool =>
            new CopilotTool(GetDimensionTree)
            {
                Caption = static delegate { return CopilotText.Tool_GetDimensionTree; },
                ShouldInclude = analysisTools.CanAccessOpenAnalysis,
                Description =
                    @"Returns the semantic layer's schema (measure groups, measures, dimensions, hierarchies, levels, named sets, calculated members — excluding individual members) as an indented text tree.
Includes a legend mapping each node-type symbol to its kind.
When discussing specific nodes with the user, use the GetDimensionTreeNodeDetails tool to fetch the nodes details and the `Link` property.",
                CacheInvalidationKey = GetDimensionTreeCacheKey,
                RetentionPolicy = ToolRetentionPolicy.Keep
            };

        // Resolves the connection, loads the cube definition, builds the tree for this context and
        // prints it as indented text. The static legend is sent along so the model can read the
        // node-type symbols.
        DimensionTreeView GetDimensionTree(CopilotContext context, ConnectionIdentifier connectionIdentifier)
        {
            var connection = ResolveConnection(context, connectionIdentifier);
            var cubeDef = cubeDefinitionFactory.GetCubeDef(connection) ?? throw new InvalidToolUsageException("No cube definition found for this connection.");
            var tree = treeBuilder.Build(context, connection, cubeDef);
            return new DimensionTreeView
            {
                Tree = DimensionTreePrinter.Print(tree, connection, cubeDef),
                Legend = DimensionTreePrinter.Legend
            };
        }

        // Reads the connectionIdentifier argument from the pending call by name, so the string
        // must match GetDimensionTree's parameter name. It resolves the connection the same way
        // the tool does and returns the published database version from AMO. A cached tree is
        // therefore tied to that version, and a republished database yields a new key. A missing
        // argument raises a plain Exception, not InvalidToolUsageException.
        string GetDimensionTreeCacheKey(FunctionCallContent call, CopilotContext context)
        {
            var connectionIdentifier = call.Argument<ConnectionIdentifier>("connectionIdentifier") ?? throw new Exception("Missing connectionIdentifier");
            var connection = ResolveConnection(context, connectionIdentifier);
            var dataManager = amoDataManagerFactory.Create(connection);
            return dataManager.FetchPublishedDatabaseVersion();
        }

        // ------------------------------------------------------------------
        // GetDimensionTreeNodeDetailsTool
        // ------------------------------------------------------------------

        CopilotTool GetDimensionTreeNodeDetailsTool => new CopilotTool(GetDimensionTreeNodeDetails)
        {
            Caption = static delegate { return CopilotText.Tool_GetDimensionTreeNode; },
            ShouldInclude = analysisTools.CanAccessOpenAnalysis,
            Description =
                @"Finds nodes in the cube's dimension tree. Each entry in nodes is matched as any of: Name, UniqueName, ResourceId.
Prefer the exact-identifier forms (UniqueName or ResourceId) when already known from context.
Prefer GetDimensionTree for exploratory searches; use this tool when working with nodes verified to exist in the tree.
Provide an array of entries to look up several nodes in a single call."
        };

        // Checks all terms first, then builds the tree once and matches each term on its own.
        // Results come back in the same order as the input terms, one entry per term, even when a
        // term finds nothing.
        public DimensionTreeNodeSearchResult[] GetDimensionTreeNodeDetails(CopilotContext context, ConnectionIdentifier connectionIdentifier, string[] nodes)
        {
            if (nodes == null || nodes.Length == 0)
                throw new InvalidToolUsageException("At least one search term must be provided.");
            // Empty terms are rejected before any connection or tree work is done.
            if (nodes.Any(n => n.IsNullOrEmpty()))
                throw new InvalidToolUsageException("Search terms cannot be empty.");

            ICubeConnectionInfo connection = ResolveConnection(context, connectionIdentifier);
            ICubeDefinition cubeDef = cubeDefinitionFactory.GetCubeDef(connection) ?? throw new InvalidToolUsageException("No cube definition found for this connection.");

            DimensionTree tree = treeBuilder.Build(context, connection, cubeDef);

            return nodes
                .Select(
                    node =>
                    {
                        // Taking one more than the cap shows whether more matches exist without
                        // walking the rest. Enumerate is lazy, so the walk stops at the 51st
                        // match. With 51 or more matches, 50 are returned and HasMore is true;
                        // with exactly 50, HasMore is false.
                        var allMatches = MatchNodes(tree, node).Take(MaxSearchResults + 1).ToArray();
                        return new DimensionTreeNodeSearchResult
                        {
                            Node = node,
                            Matches = allMatches.Take(MaxSearchResults).ToArray(),
                            HasMore = allMatches.Length > MaxSearchResults
                        };
                    })
                .ToArray();
        }

        // Shared cap for node matches per term and for level members.
        const int MaxSearchResults = 50;

        // ------------------------------------------------------------------
        // GetRelatedDimensionsTool
        // ------------------------------------------------------------------

        CopilotTool GetRelatedDimensionsTool => new CopilotTool(GetRelatedDimensions)
        {
            Caption = static delegate { return CopilotText.Tool_GetRelatedDimensions; },
            ShouldInclude = analysisTools.CanAccessOpenAnalysis
        };

        // The name is compared case-insensitively against measure group unique names only, and the
        // first match wins. The result carries the tree's own UniqueName, not the caller's casing.
        public RelatedDimensionsResult GetRelatedDimensions(CopilotContext context, ConnectionIdentifier connectionIdentifier, string uniqueName)
        {
            if (uniqueName.IsNullOrEmpty())
                throw new InvalidToolUsageException("A measure group unique name must be provided.");

            ICubeConnectionInfo connection = ResolveConnection(context, connectionIdentifier);
            ICubeDefinition cubeDef = cubeDefinitionFactory.GetCubeDef(connection) ?? throw new InvalidToolUsageException("No cube definition found for this connection.");
            DimensionTree tree = treeBuilder.Build(context, connection, cubeDef);

            MeasureGroupNode mg = tree.MeasureGroups.FirstOrDefault(g => g.UniqueName.EqualsIgnoreCase(uniqueName)) ??
                                  throw new InvalidToolUsageException($"No measure group found matching '{uniqueName}'.");

            return new RelatedDimensionsResult
            {
                MeasureGroup = mg.UniqueName,
                RelatedDimensions = mg.RelatedDimensions
            };
        }

        // A node matches when its Name or UniqueName equals the term, ignoring case. ResourceId is
        // compared only when the node has one and the term parses as a Guid. The Guid is parsed
        // once per term, outside the per-node test. The returned sequence is lazy and walks the
        // tree again on every enumeration.
        static IEnumerable<DimensionTreeNodeMatch> MatchNodes(DimensionTree tree, string term)
        {
            bool termAsGuid = Guid.TryParse(term, out Guid termAsGuidParsed) ? true : false;
            return Enumerate(tree)
                .Where(Matches);

            bool Matches(DimensionTreeNodeMatch node)
            {
                if (node.Name.EqualsIgnoreCase(term) || node.UniqueName.EqualsIgnoreCase(term))
                    return true;
                // The name test runs first, so a GUID-shaped term can still match a node by Name.
                // If it does not, it falls back to the ResourceId comparison.
                if (node.ResourceId.HasValue && termAsGuid)
                    return node.ResourceId == termAsGuidParsed;
                return false;
            }
        }

        // Flattens the tree depth-first. Each measure group comes before its measures and
        // calculated members, then the unattached calculated members, then each dimension with its
        // hierarchies. Each hierarchy is followed by its levels, named sets and calculated
        // members. This order decides which 50 matches survive the cap. Only named sets and
        // calculated members carry a ResourceId, so Guid terms can match only those.
        static IEnumerable<DimensionTreeNodeMatch> Enumerate(DimensionTree tree)
        {
            foreach (MeasureGroupNode mg in tree.MeasureGroups)
            {
                yield return new DimensionTreeNodeMatch
                {
                    NodeType = "MeasureGroup",
                    Link = mg.Link,
                    UniqueName = mg.UniqueName,
                    Name = mg.Name
                };
                foreach (MeasureNode m in mg.Measures)
                    yield return new DimensionTreeNodeMatch
                    {
                        NodeType = "Measure",
                        Link = m.Link,
                        UniqueName = m.UniqueName,
                        Name = m.Name,
                        MeasureGroup = m.MeasureGroup
                    };
                foreach (CalculatedMemberNode cm in mg.CalculatedMembers)
                    yield return ToMatch(cm);
            }
            foreach (CalculatedMemberNode cm in tree.UnattachedCalculatedMembers)
                yield return ToMatch(cm);
            foreach (DimensionNode d in tree.Dimensions)
            {
                yield return new DimensionTreeNodeMatch
                {
                    NodeType = "Dimension",
                    Link = d.Link,
                    UniqueName = d.UniqueName,
                    Name = d.Name
                };
                foreach (HierarchyNode h in d.Hierarchies)
                {
                    yield return new DimensionTreeNodeMatch
                    {
                        NodeType = "Hierarchy",
                        Link = h.Link,
                        UniqueName = h.UniqueName,
                        Name = h.Name
                    };
                    foreach (LevelNode l in h.Levels)
                        yield return new DimensionTreeNodeMatch
                        {
                            NodeType = "Level",
                            Link = l.Link,
                            UniqueName = l.UniqueName,
                            Name = l.Name,
                            Ordinal = l.Ordinal
                        };
                    foreach (NamedSetNode ns in h.NamedSets)
                        yield return new DimensionTreeNodeMatch
                        {
                            NodeType = "NamedSet",
                            Link = ns.Link,
                            UniqueName = ns.UniqueName,
                            ResourceId = ns.ResourceId,
                            Name = ns.Name,
                            DisplayFolder = ns.DisplayFolder
                        };
                    foreach (CalculatedMemberNode cm in h.CalculatedMembers)
                        yield return ToMatch(cm);
                }
            }
        }

        // Used for calculated members under measure groups, under hierarchies and unattached.
        // UniqueName is not set here, so these nodes match only by Name or ResourceId.
        static DimensionTreeNodeMatch ToMatch(CalculatedMemberNode cm) => new DimensionTreeNodeMatch
        {
            NodeType = "CalculatedMember",
            Link = cm.Link,
            ResourceId = cm.ResourceId,
            Name = cm.Name,
            DisplayFolder = cm.DisplayFolder
        };

        // Accepts two forms, and AnalysisViewStateKey wins if both are set. With a view-state key,
        // the connection comes from the open analysis's resource, which is cast to OlapResource.
        // With a SpecificConnection, the server must be in the organization's available list; a
        // connection is then built from its info and the database name. An identifier with neither
        // form fails with a usage error.
        ICubeConnectionInfo ResolveConnection(CopilotContext context, ConnectionIdentifier connectionIdentifier)
        {
            if (connectionIdentifier is { AnalysisViewStateKey: { } key })
            {
                var vs = analysisTools.GetCellSetResourceViewState(context, key);
                var def = ((OlapResource)vs.Resource).Connection;
                if (def == null)
                    throw new InvalidToolUsageException("Current analysis doesn't have a connection configured.");
                return def;
            }

            if (connectionIdentifier is { SpecificConnection: { } spec })
            {
                // The organization check runs before the resolver, so a server id outside the list
                // gives the same not-found error as an unknown id.
                IServerConnectionInfo? info = IsAvailableServer(spec.ModelServerResourceId)
                    ? serverConnectionResolver.GetServerConnectionInfo(spec.ModelServerResourceId)
                    : null;
                if (info == null)
                    throw new InvalidToolUsageException("Could not find a valid model server for the provided ID.");

                // The database name is passed in both name positions of the CubeConnectionInfo
                // constructor.
                return new CubeConnectionInfo(info, spec.Database, spec.Database);
            }

            throw new InvalidToolUsageException("Invalid connection identifier. Specify either an AnalysisViewStateKey or a SpecificConnection.");
        }

        // Fetches the organization's available identifiers again on every call and checks only for
        // a matching id. Callers then look up the server info themselves.
        private bool IsAvailableServer(Guid modelServerResourceId)
        {
            var orgId = organizationSource.Organization.TypedId;
            return connectionProvider
                .GetAvailableConnectionIdentifiers((Guid)orgId)
                .Any(ci => ci.Id == modelServerResourceId);
        }

        private readonly IAnalysisCopilotTools analysisTools;
        private readonly IInsecureServerConnectionInfoResolver serverConnectionResolver;
        // Two data managers are used: the ADOMD one for member queries in GetMembersInLevel, and
        // the AMO one for the published version in the cache key.
        readonly IAdomdDataManagerFactory dataManagerFactory;
        readonly IAmoDataManagerFactory amoDataManagerFactory;
        IDimensionTreeBuilder treeBuilder;
        ICubeDefinitionFactory cubeDefinitionFactory;
        private readonly IAllAnalysisServicesConnectionProvider connectionProvider;
        private readonly IAmoServerDataManager amoServerDataManager;
        private readonly IOrganizationSource organizationSource;

        // Gated by the same open-analysis access check as the other schema tools.
        CopilotTool GetMembersInLevelTool => new CopilotTool(GetMembersInLevel)
        {
            Caption = static delegate { return CopilotText.Tool_GetMembersInLevel; },
            ShouldInclude = analysisTools.CanAccessOpenAnalysis
        };

        // The level must exist in the cube definition before the ADOMD query runs, so an unknown
        // name returns a usage error instead of reaching the server. Members are filtered by
        // searchTerm as a substring, and each one gets a link built from its caption and unique
        // name as a Member node.
        LevelSearchResult GetMembersInLevel(
            CopilotContext context,
            ConnectionIdentifier connectionIdentifier,
            string levelUniqueName,
            [Description("Substring filter")] string searchTerm)
        {
            ICubeConnectionInfo connection = ResolveConnection(context, connectionIdentifier);
            ICubeDefinition cubeDef = cubeDefinitionFactory.GetCubeDef(connection) ?? throw new InvalidToolUsageException("No cube definition found for this connection.");
            if (cubeDef.GetLevel(levelUniqueName) == null)
                throw new InvalidToolUsageException("Invalid level unique name.");

            var dataManager = dataManagerFactory.GetAdomdDataManager(connection);
            // Asking for 51 members shows whether more exist. For example, 51 returned means 50
            // are shown and HasMore is true, while 30 returned means all are shown and HasMore is
            // false.
            IPelvazoMember[] members = dataManager
                .GetMembersForLevel(levelUniqueName, MaxSearchResults + 1, new Search(searchTerm, FilterType.Contains))
                .ToArray();

            return new LevelSearchResult
            {
                Members = members
                    .Take(MaxSearchResults)
                    .Select(
                        m => new MemberInfo
                        {
                            Link = DimensionTreeBuilder.NodeLink(m.Caption, m.Caption, connection, NodeType.Member, m.UniqueName),
                            UniqueName = m.UniqueName,
                            Caption = m.Caption
                        })
                    .ToArray(),
                HasMore = members.Length > MaxSearchResults
            };
        }
    }
}
