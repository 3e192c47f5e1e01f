/*
 * Resolves the GetDimensionTree function from the portal's tool provider, with the organization,
 * connection list, server resolver, cube definition factory and tree builder replaced. It invokes
 * the function with a connection identifier naming one server and database. Data flows from the
 * organization's id to its available connection ids, then to the server info, the cube connection,
 * the cube definition, and the built tree, which is printed as text. The answer is serialized and
 * re-read as JSON. The test checks the header link and that each node name starts some line.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Autofac;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Copilot;
using GarmeFen.Presentation.CellSets;
using Microsoft.Extensions.AI;
using Moq;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Copilot;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class CubeDefinitionCopilotToolsTests
    {
        // The copilot's GetDimensionTree tool, taken from the portal's tool provider as the AI tools API takes it, reads
        // the tree of a cube on one of the organization's model servers and prints it with the cube's link.
        // Stand-ins: the model servers (SSAS) behind the connection provider, the cube definition and the tree builder's
        // cube reads.
        [Fact]
        public async Task TheDimensionTreeToolPrintsTheCubesMeasuresAndDimensions()
        {
            // A fresh organization id, so the connection list below answers only for this
            // organization.
            var organization = new Organization { Id = Guid.NewGuid() };
            var serverId = Guid.NewGuid();
            var server = Mock.Of<IServerConnectionInfo>(s => s.Id == serverId);
            // The available connections are keyed by the organization's TypedId cast to Guid, and
            // the one entry carries serverId. The tool must therefore look servers up for the
            // organization that IOrganizationSource gives.
            var connections = Mock.Of<IAllAnalysisServicesConnectionProvider>(p =>
                p.GetAvailableConnectionIdentifiers((Guid)organization.TypedId) == new[] { new AnalysisServicesConnectionIdentifier { Id = serverId, Name = "Cubes" } });
            // The caption is what the printed header must show.
            var cubeDef = Mock.Of<ICubeDefinition>(c => c.Caption == "Sales cube");
            var tree = new DimensionTree
            {
                MeasureGroups = [new MeasureGroupNode { Link = "mg", UniqueName = "[Internet Sales]", Name = "Internet Sales", RelatedDimensions = ["[Date]"],
                    Measures = [new MeasureNode { Link = "m", UniqueName = "[Measures].[Amount]", Name = "Amount" }], CalculatedMembers = [] }],
                UnattachedCalculatedMembers = [],
                Dimensions = [new DimensionNode { Link = "d", UniqueName = "[Date]", Name = "Date",
                    Hierarchies = [new HierarchyNode { Link = "h", UniqueName = "[Date].[Calendar]", Name = "Calendar",
                        Levels = [new LevelNode { Link = "l", UniqueName = "[Date].[Calendar].[Year]", Name = "Year" }], NamedSets = [], CalculatedMembers = [] }] }]
            };
            var treeBuilder = new Mock<IDimensionTreeBuilder>();
            // Build returns the tree only when the connection has database "Sales" and the very
            // server object the resolver returns. Any other connection gets null from Moq.
            treeBuilder.Setup(b => b.Build(It.IsAny<CopilotContext>(), It.Is<ICubeConnectionInfo>(c => c.DatabaseName == "Sales" && c.ServerConnectionInfo == server), cubeDef)).Returns(tree);

            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(Mock.Of<IPersistenceManager>()).As<IPersistenceManager>();
            builder.RegisterInstance(Mock.Of<ICellSetResultBuilder>()).As<ICellSetResultBuilder>();
            builder.RegisterInstance(Mock.Of<IResourceOrganizationResolver>()).As<IResourceOrganizationResolver>();
            builder.RegisterInstance(Mock.Of<IOrganizationSource>(o => o.Organization == organization)).As<IOrganizationSource>();
            builder.RegisterInstance(connections).As<IAllAnalysisServicesConnectionProvider>();
            builder.RegisterInstance(Mock.Of<IInsecureServerConnectionInfoResolver>(r => r.GetServerConnectionInfo(serverId) == server)).As<IInsecureServerConnectionInfoResolver>();
            // Any connection gets cubeDef, so the match in the tree builder setup is the one that
            // checks the connection.
            builder.RegisterInstance(Mock.Of<ICubeDefinitionFactory>(f => f.GetCubeDef(It.IsAny<ICubeConnectionInfo>()) == cubeDef)).As<ICubeDefinitionFactory>();
            builder.RegisterInstance(treeBuilder.Object).As<IDimensionTreeBuilder>();
            using var container = builder.Build();

            var tools = container.Resolve<ICopilotToolProvider>();
            var context = new CopilotContext { User = new User("Ann", "Ann", "ann", "ann") };
            // The argument is a typed ConnectionIdentifier naming the server by serverId and the
            // database "Sales".
            var answer = await tools.GetAIFunction("GetDimensionTree", context)!.InvokeAsync(new AIFunctionArguments
            {
                ["connectionIdentifier"] = new ConnectionIdentifier { SpecificConnection = new SpecificConnection { ModelServerResourceId = serverId, Database = "Sales" } }
            });

            // Round-tripping to a JsonElement lets the checks read the answer without knowing its
            // runtime type.
            var view = JsonSerializer.Deserialize<JsonElement>(JsonSerializer.Serialize(answer));
            // The property is found case-insensitively, so either "Tree" or "tree" passes.
            var printed = view.EnumerateObject().Single(p => p.Name.Equals("Tree", StringComparison.OrdinalIgnoreCase)).Value.GetString()!;
            Assert.StartsWith($"Cube: [Sales cube](cube://{serverId}/Sales/Cube/Sales)", printed);
            // Line endings are normalized and trailing spaces dropped. The Trim in the checks
            // below ignores indentation, so the tree's depth layout is not fixed by this test.
            var lines = printed.Replace("\r\n", "\n").Split('\n').Select(l => l.TrimEnd()).ToList();
            Assert.Contains(lines, l => l.Trim().StartsWith("Internet Sales"));
            Assert.Contains(lines, l => l.Trim().StartsWith("Amount"));
            Assert.Contains(lines, l => l.Trim().StartsWith("Calendar"));
            Assert.Contains(lines, l => l.Trim().StartsWith("Year"));
        }
    }
}
