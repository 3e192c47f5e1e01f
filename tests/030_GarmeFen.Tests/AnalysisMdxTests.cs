using System;
using GarmeFen.Core.Resources.DataSources;
using Moq;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // An analysis's query parts go through the DOM generator and 045's printer into the MDX text sent to the
    // server; a calculated member's formula is checked by FormulaValidator before it is printed. No cube is
    // reached: the cube definition is a stand-in.
    public class AnalysisMdxTests : IDisposable
    {
        private readonly IDisposable _cubeDefinitionFactory;
        private readonly ICubeConnectionInfo _connection = new Mock<ICubeConnectionInfo>().Object;

        public AnalysisMdxTests()
        {
            var factory = new Mock<ICubeDefinitionFactory>();
            factory.Setup(f => f.GetCubeDef(It.IsAny<ICubeConnectionInfo>())).Returns(new Mock<ICubeDefinition>().Object);
            _cubeDefinitionFactory = CubeDefinitionFactory.Override(factory.Object);
        }

        public void Dispose() => _cubeDefinitionFactory.Dispose();

        [Fact]
        public void AxesOfMembersBecomeTheSelectSentToTheCube()
        {
            var query = new AnalysisQuery
            {
                Axes =
                {
                    new Axis(AxisEnum.Columns, new Member("[Measures].[Sales]", "[Measures]").ToSet()),
                    new Axis(AxisEnum.Rows, new Member("[Date].[Year].&[2024]", "[Date].[Year]").ToSet()),
                }
            };

            var mdx = query.GetMdxCommandText("Sales Cube", _connection);

            Assert.Matches(@"Set \[ColumnsPostOrder:\{[0-9a-f-]+\}\] AS \{\s*\[Measures\]\.\[Sales\]\s*\}", mdx);
            Assert.Matches(@"Set \[RowsPostOrder:\{[0-9a-f-]+\}\] AS \{\s*\[Date\]\.\[Year\]\.&\[2024\]\s*\}", mdx);
            Assert.Matches(@"\[RowsFinal:\{[0-9a-f-]+\}\] DIMENSION PROPERTIES [^;]*ON AXIS \(1\)\s*FROM\s*\[Sales Cube\]", mdx);
        }

        [Fact]
        public void AFormulaWithTwoMeasuresSideBySideIsRefused()
        {
            // Nothing between two members of one hierarchy: no MDX could join them.
            var formula = new Formula(FormulaType.Numeric, new Member("[Measures].[Sales]", "[Measures]"), new Member("[Measures].[Cost]", "[Measures]"));

            var report = new FormulaValidator(formula).Validate(_connection);

            Assert.False(report.IsValid);
            Assert.False(formula.Valid);
            Assert.True(formula.FormulaValidated);
        }
    }
}
