/*
 * Generates a solution test result for an Analysis whose cell set has one measure column and two
 * year rows. The result is stored as text and read back, then compared with a second result
 * generated from the same resource. The evaluator builds a new snapshot on every Evaluate call, so
 * the two GenerateResult calls each read their own. The type info manager comes from a container
 * registering only the attributed classes of two assemblies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.CellSetRegressionTesting.Results;
using GarmeFen.Portal.CellSetRegressionTesting.SolutionTesting;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Themes;
using Moq;
using Pelvazo.CubeModel;
using Pelvazo.Query.CubeModel;
using Test.Portal.Regression.Results;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // The solution test (SolutionTestResultGenerator): each cell set is evaluated into a captions table, stored as text
    // and, on the next run, compared with the table evaluated again.
    [Collection("PortalStatics")]
    public class SolutionTestingTests
    {
        [Fact]
        public void ACellSetsStoredResultReadsBackAndMatchesTheSameCellSetEvaluatedAgain()
        {
            var builder = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder();
            // The assembly provider returns just these two assemblies, which is what the type
            // registrations can see.
            builder.RegisterInstance(Mock.Of<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>(p =>
                p.Assemblies == new[] { typeof(Resource).Assembly, typeof(Theme).Assembly })).As<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>();
            builder.RegisterAttributedClasses(typeof(Resource).Assembly, typeof(Theme).Assembly);
            ResourceTypeInfoManager.Instance = builder.Build().Resolve<IResourceTypeInfoManager>();
            var sales = new PelvazoMember("[Measures].[Sales]", "[Measures]") { Caption = "Sales" };
            var years = new[] { "2023", "2024" }.Select(y => new PelvazoMember("[Date].[Year].&[" + y + "]", "[Date].[Year]") { Caption = y }).ToArray();
            var values = new[] { new PelvazoCell(1500.0, "1,500"), new PelvazoCell(20.0, "20") };
            var cellSet = new Mock<IPelvazoCellSet>();
            cellSet.Setup(c => c.Axes).Returns(new List<PelvazoAxis>
            {
                new PelvazoAxis(new[] { new PelvazoTuple(new[] { sales }) }),
                new PelvazoAxis(years.Select(y => new PelvazoTuple(new[] { y })))
            });
            // Values are picked by the indexer's first argument alone. The expected table pairs
            // 2023 with 1500 and 2024 with 20, so that argument follows the row position.
            cellSet.Setup(c => c[It.IsAny<int>(), It.IsAny<int>()]).Returns((int col, int row) => values[col]);
            // CallBase runs the real Analysis members except the two set up here: CubeDef and
            // CreateEvaluator.
            var resource = new Mock<Analysis> { CallBase = true };
            resource.Setup(r => r.CubeDef).Returns(Mock.Of<ICubeDefinition>());
            resource.Object.Name = new LocalizableString("Sales by year");
            // The lists must exist before Query.Axes is used on the next line.
            resource.Object.EnsureLists();
            // A columns axis and a rows axis, matching the cell set's two axes in order.
            resource.Object.Query.Axes.AddRange(new[] { new Pelvazo.Query.QueryParts.Axis(Pelvazo.Query.AxisEnum.Columns), new Pelvazo.Query.QueryParts.Axis(Pelvazo.Query.AxisEnum.Rows) });
            var evaluator = new Mock<ICellSetEvaluator>();
            // A lambda in Returns builds a new snapshot on each call. Each axis gets an empty
            // level array.
            evaluator.Setup(e => e.Evaluate()).Returns(() => new CellSetSnapshotBuilder(resource.Object, page => new CellSetSnapshot(resource.Object, page))
                .Build(cellSet.Object, null, new[] { new IPelvazoLevel[0], new IPelvazoLevel[0] }, false));
            resource.Setup(r => r.CreateEvaluator()).Returns(evaluator.Object);
            var generator = new SolutionCellSetTestResultGenerator(Serilog.Core.Logger.None);

            // Serialized with en-US and a fixed time, then deserialized, so the comparison uses
            // what was stored as text.
            var expected = SolutionRegressionTestResourceResultSerializer.Deserialize(SolutionRegressionTestResourceResultSerializer.Serialize(
                generator.GenerateResult(resource.Object), CultureInfo.GetCultureInfo("en-US"), new DateTime(2024, 1, 1)));
            var actual = generator.GenerateResult(resource.Object);

            // The table shows the cell's value (1500), not its formatted text ("1,500"), and a
            // blank caption cell above the row captions.
            Assert.Equal(string.Join(Environment.NewLine, "| Sales", "----", "2023 | 1500", "2024 | 20"), actual.AsciiWithCaptions);
            // Passes only when the stored and re-evaluated tables agree.
            Assert.True(new PairedRegressionTestResult(expected, actual).Passed);
        }
    }
}
