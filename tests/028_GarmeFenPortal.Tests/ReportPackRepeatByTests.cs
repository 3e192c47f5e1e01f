/*
 * Checks that a report pack repeated by a set produces one repeat context per member the evaluator
 * returns, each one filtering on that member, and a single context with an empty slicer when no
 * member comes back. The fact swaps three process-wide statics (the type-info manager and the
 * insecure and system resource services) and restores them in finally. The "PortalStatics"
 * collection keeps it from running in parallel with other tests that touch the same statics.
 * Create feeds the pack to the factory through a mocked evaluator that also asserts the query it
 * is given. Slice reads back the member each context filters by.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Printing.Resources.ReportPacks;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.ReportingServicesReports;
using GarmeFen.Resources.ReportPacks;
using Moq;
using Pelvazo.CubeModel;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // A report pack repeated by a set prints once per member the cube returns for that set (the cube's answer is a
    // stand-in: SSAS isn't here), each copy sliced by its member; an empty answer still prints the pack once.
    [Collection("PortalStatics")]
    public class ReportPackRepeatByTests
    {
        [Fact]
        public void EachRegionTheCubeReturnsIsOnePrintedCopySlicedByThatRegion()
        {
            // The portal container is only built after .appPath points three directories above the
            // test output directory, which is the setup every portal-container test here repeats.
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            using var container = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>()).Build();
            // Both previous values are captured before anything is replaced, so the finally block
            // can put them back even if an assertion fails.
            var previous = ResourceTypeInfoManager.Instance;
            var (insecure, system) = (InsecureResourceService.Static, SystemResourceService.Static);
            ResourceTypeInfoManager.Instance = container.Resolve<IResourceTypeInfoManager>();
            // The system Distinct and EmptyFilter templates, served from memory (no portal database here).
            var distinct = new ExpressionTemplate { Id = SystemResources.Distinct, Type = TemplateType.Set, DefaultField = "@Set" };
            var emptyFilter = new ExpressionTemplate { Id = SystemResources.EmptyFilter, Type = TemplateType.Set, DefaultField = "@Hierarchy" };
            // Both services answer only the Distinct and EmptyFilter ids with the in-memory
            // templates, and any other id gets Moq's default value.
            InsecureResourceService.Static = Mock.Of<IInsecureResourceService>(r => r.GetResourceForRead(distinct.Id) == distinct && r.GetResourceForRead(emptyFilter.Id) == emptyFilter);
            SystemResourceService.Static = Mock.Of<ISystemResourceService>(r => r.GetSystemResourceForRead(distinct.Id) == distinct && r.GetSystemResourceForRead(emptyFilter.Id) == emptyFilter);
            try
            {
                // DatabaseName is the catalog that Slice later asks each context's filter
                // components for, and CubeName is the cube the evaluator asserts on.
                var connection = new CubeConnectionInfo { DatabaseName = "SalesDb", CubeName = "Sales" };
                var report = new ReportingServicesReport();
                ((Pelvazo.Query.OlapResource)report).Connection = connection;
                var pack = new ReportPack();
                pack.Items.Add(new ResourceReportPackItem { ResourceRef = new ResourceReference<Resource>(report) });
                // The repeat-by set holds only the All member of the region hierarchy, so the
                // factory must expand it into concrete members by querying the cube.
                pack.RepeatBy = new SetList(new Member("[Region].[Region].[All]", "[Region].[Region]").ToSet());
                pack.RepeatByConnection = connection;

                // Two members are returned, so two contexts come back in the cell set's order,
                // North then South.
                var regions = Create(pack, "[Region].[Region].&[North]", "[Region].[Region].&[South]");
                Assert.Equal(new[] { "[Region].[Region].&[North]", "[Region].[Region].&[South]" }, regions.Select(Slice));

                // With an empty axis the factory still yields exactly one context, and its slicer
                // holds no member, so Slice returns null.
                var none = Create(pack);
                Assert.Single(none);
                Assert.Null(Slice(none[0]));
            }
            finally
            {
                ResourceTypeInfoManager.Instance = previous;
                (InsecureResourceService.Static, SystemResourceService.Static) = (insecure, system);
            }
        }

        /// <summary>
        /// Builds a one-axis cell set with one single-member tuple per name, then runs the factory
        /// over it and materialises the contexts.
        /// </summary>
        private static List<IRepeatByContext> Create(ReportPack pack, params string[] members)
        {
            var cellSet = new Mock<IPelvazoCellSet>();
            cellSet.Setup(c => c.Axes).Returns(new List<PelvazoAxis>
            {
                new PelvazoAxis(members.Select(m => new PelvazoTuple(new PelvazoMember(m, "[Region].[Region]"))))
            });
            var evaluator = new Mock<ICellSetDiagnosticQueryEvaluator>();
            // The setup matches any arguments, so the assertions inside Returns are what pin down
            // the query, and a failing one throws out of the Create call.
            evaluator.Setup(e => e.Evaluate(It.IsAny<AnalysisQuery>(), It.IsAny<AnalysisQuery>(), It.IsAny<IPagingRectangle>(), It.IsAny<IMdxGenerator>(), It.IsAny<ICubeConnectionInfo>(), It.IsAny<CubeQueryDetails>()))
                .Returns((AnalysisQuery q, AnalysisQuery m, IPagingRectangle p, IMdxGenerator g, ICubeConnectionInfo c, CubeQueryDetails d) =>
                {
                    // The slices asked for are the distinct members of the repeat-by set, on columns, from the pack's connection.
                    Assert.Equal("Sales", c.CubeName);
                    // The generator must be a SimpleMdxGenerator.
                    Assert.IsType<SimpleMdxGenerator>(g);
                    // The columns axis must hold exactly one set, and it must be an instance of
                    // the Distinct template.
                    Assert.Equal(SystemResources.Distinct, ((SetTemplateInstance)q.ColumnsAxis.Sets.Sets.Single()).TemplateResourceReference.Id);
                    return cellSet.Object;
                });
            // ToList forces the lazy Create, so the evaluator runs inside this call rather than
            // during the later asserts.
            return new RepeatByContextFactory(pack, evaluator.Object).Create().ToList();
        }

        // The member a printed copy is sliced by (null for the copy with an empty slicer).
        private static string Slice(IRepeatByContext context) =>
            ((RepeatByContext)context).FilterComponentsForCatalog("SalesDb").Cast<SetListFilter>().Single().Sets.Sets.Single() is SetComponentContainerSet { Member.Value: Member member } ? member.UniqueName : null;
    }
}
