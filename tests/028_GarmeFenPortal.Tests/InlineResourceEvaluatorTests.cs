/*
 * Checks that evaluating a KPI shown inline in a pivot cell adds filters for that cell's column
 * and row members to the KPI. The test replaces process-wide statics (the system and secure
 * resource services and the KPI evaluator) with mocks and restores them in finally. The
 * PortalStatics collection keeps it from running in parallel with other tests in that collection.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.Themes;
using Moq;
using Pelvazo.Collections.Trees;
using Pelvazo.CubeModel;
using Pelvazo.Olap;
using Pelvazo.Olap.Kpis;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.XpressionGrid;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // A KPI shown inline in a pivot cell is evaluated for that cell: its row and column members filter it.
    [Collection("PortalStatics")]
    public class InlineResourceEvaluatorTests : WebFormsSessionTests
    {
        /// <summary>
        /// Builds an axis node whose address is a tuple of this single member, like a pivot header
        /// cell for that member.
        /// </summary>
        private static NTreeNode<PartialTupleTreeNodeInfo> Node(PelvazoMember member) =>
            new NTreeNode<PartialTupleTreeNodeInfo>(new PartialTupleTreeNodeInfo(member) { Address = new NodeAddress(new PelvazoTuple(member), false) });

        [Fact]
        public void An_inline_kpi_is_filtered_by_the_members_of_its_cell()
        {
            var previousSystem = SystemResourceService.Static;
            var previousResources = SecureResourceService.Static;
            var previousEvaluator = KpiEvaluator.Current;
            try
            {
                SystemResourceService.Static = Mock.Of<ISystemResourceService>();
                var kpi = new Kpi("Margin") { Id = Guid.NewGuid() };
                // Write access returns this same KPI instance, so the filters added during
                // evaluation land on the object the test reads afterwards.
                SecureResourceService.Static = Mock.Of<ISecureResourceService>(s => s.GetResourceForWrite(kpi.Id, It.IsAny<SecurityPrincipal>()) == kpi);
                // The cube's answer (SSAS isn't here).
                KpiEvaluator.Current = Mock.Of<IKpiEvaluator>(e => e.EvaluateKpi(kpi, It.IsAny<IKpiEvaluationStrategy>()) == new KpiResult
                {
                    Caption = "Margin",
                    Actual = new FormattedNumber(75, "75", NumberFormat.Cube, null),
                    Target = new FormattedNumber(100, "100", NumberFormat.Cube, null),
                });
                var analysis = new Analysis();
                // One member on each axis; the nodes below carry the same unique names, so the
                // cell sits at 2024 by North.
                analysis.AnalysisQuery.Axes.Add(new Axis(Pelvazo.Query.AxisEnum.Columns, new Member("[Date].[Year].&[2024]", "[Date].[Year]").ToSet()));
                analysis.AnalysisQuery.Axes.Add(new Axis(Pelvazo.Query.AxisEnum.Rows, new Member("[Region].[Region].&[North]", "[Region].[Region]").ToSet()));
                var column = Node(new PelvazoMember("[Date].[Year].&[2024]", "[Date].[Year]"));
                var row = Node(new PelvazoMember("[Region].[Region].&[North]", "[Region].[Region]"));

                // Every connection is queryable only inside this scope; disposing the override
                // restores the previous factory.
                using (StaticCanQueryServiceFactory.Override(Mock.Of<ICanQueryServiceFactory>(f => f.Create() == Mock.Of<ICanQueryService>(s => s.CanQuery(It.IsAny<GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo>())))))
                {
                    // The returned markup is ignored; the test checks only what evaluation did to
                    // the KPI.
                    new InlineResourceEvaluator(analysis, Mock.Of<IThemeManager>()).GetInlineResource(column, row,
                        new ResourcePart(new ResourceReference<Kpi>(kpi)) { DisplayType = InlineResourceDisplay.KpiGauge }, false, new CellSetSnapshot(analysis, null));
                }

                // Flattens each provider's filter components into their sets, unwraps them and
                // keeps the unique names of plain members.
                var filteredMembers = kpi.FilterProviders.SelectMany(p => p.FilterComponentsForCatalog(string.Empty))
                    .SelectMany(f => f.Sets.Sets).Select(s => QueryPart.UnwrapSets(s, false)).OfType<Member>().Select(m => m.UniqueName);
                // Sorting removes any dependence on provider order: exactly the column's year and
                // the row's region must remain.
                Assert.Equal(new[] { "[Date].[Year].&[2024]", "[Region].[Region].&[North]" }, filteredMembers.OrderBy(n => n));
            }
            finally
            {
                SystemResourceService.Static = previousSystem;
                SecureResourceService.Static = previousResources;
                KpiEvaluator.Current = previousEvaluator;
            }
        }
    }
}
