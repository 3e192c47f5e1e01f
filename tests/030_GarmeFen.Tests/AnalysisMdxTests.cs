/*
 * Builds analysis queries in memory and checks the MDX text they produce, and checks what formula
 * validation decides. The constructor replaces the process-wide cube definition factory and both
 * static resource services. Dispose undoes the factory override and writes back the services that
 * the field initializers captured, so no test sees another test's replacements. The first two
 * tests assemble axes and a slicer filter provider, then call GetMdxCommandText. They match the
 * resulting text with regular expressions, because set names carry a brace-wrapped hex identifier.
 * The third test runs FormulaValidator on a one-member formula and on a two-member formula.
 */
using System;
using System.Text.RegularExpressions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using Moq;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query.QueryParts.TemplateInstances;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // An analysis's query parts go through the DOM generator and 045's printer into the MDX text sent to the
    // server; a calculated member's formula is checked by FormulaValidator (DOM, printer, 046's parser). No cube
    // is reached: the cube definition is a stand-in, and the system Constant template is served from memory.
    public class AnalysisMdxTests : IDisposable
    {
        /// <summary>
        /// Holds the handle returned by the constructor's CubeDefinitionFactory.Override, so that
        /// Dispose can end that override.
        /// </summary>
        private readonly IDisposable _cubeDefinitionFactory;
        private readonly ICubeConnectionInfo _connection = new Mock<ICubeConnectionInfo>().Object;
        /// <summary>
        /// Field initializers run before the constructor body, so this field and the next one hold
        /// the services that were in place before the constructor replaces them.
        /// </summary>
        private readonly IInsecureResourceService _insecure = InsecureResourceService.Static;
        private readonly ISystemResourceService _system = SystemResourceService.Static;

        public AnalysisMdxTests()
        {
            var factory = new Mock<ICubeDefinitionFactory>();
            // Every GetCubeDef call, whatever the connection, gets a cube definition with no
            // setups, so its members answer with Moq defaults.
            factory.Setup(f => f.GetCubeDef(It.IsAny<ICubeConnectionInfo>())).Returns(new Mock<ICubeDefinition>().Object);
            _cubeDefinitionFactory = CubeDefinitionFactory.Override(factory.Object);

            ResourceTypeInfoManagerTests.Install();
            // This is the only template the replacement services know. A lookup by any other id
            // gets the Moq default instead of a template.
            var constant = new ExpressionTemplate { Id = SystemResources.Constant, Type = TemplateType.Numeric, DefaultField = "@Constant" };
            var insecure = new Mock<IInsecureResourceService>();
            insecure.Setup(s => s.GetResourceForRead(constant.Id)).Returns(constant);
            var system = new Mock<ISystemResourceService>();
            system.Setup(s => s.GetSystemResourceForRead(constant.Id)).Returns(constant);
            // These statics are shared by the whole process. xUnit builds a new instance and calls
            // Dispose for each test, so every test sets them and puts them back.
            InsecureResourceService.Static = insecure.Object;
            SystemResourceService.Static = system.Object;
        }

        public void Dispose()
        {
            _cubeDefinitionFactory.Dispose();
            InsecureResourceService.Static = _insecure;
            SystemResourceService.Static = _system;
        }

        [Fact]
        public void AxesACalculatedMemberAndASlicerBecomeTheSelectSentToTheCube()
        {
            // Columns hold a numeric FormulaMember wrapping the Sales measure, and rows hold a
            // single year member.
            var query = new AnalysisQuery
            {
                Axes =
                {
                    new Axis(AxisEnum.Columns, new FormulaMember(FormulaType.Numeric, new Member("[Measures].[Sales]", "[Measures]")).ToSet()),
                    new Axis(AxisEnum.Rows, new Member("[Date].[Year].&[2024]", "[Date].[Year]").ToSet()),
                }
            };
            // Adding the North region as a set-list filter provider is what makes it the slicer,
            // rather than putting it on an axis.
            query.ExternalFilterProviders.Add(new SetListFilterProvider(new SetList(new Member("[Region].[Region].&[North]", "[Region].[Region]").ToSet()), _connection));

            var mdx = query.GetMdxCommandText("Sales Cube", _connection);

            // The calculated member is declared in WITH and used on columns; the slicer narrows the cube as a sub-select.
            var calc = Regex.Match(mdx, @"Member (\[Measures\]\.\[Calc[^\]]+\]) AS \[Measures\]\.\[Sales\]").Groups[1].Value;
            // Groups[1].Value is the empty string when the pattern fails, so this assertion
            // catches a missing or differently written WITH member.
            Assert.NotEmpty(calc);
            Assert.Matches(@"Set \[ColumnsPostOrder:\{[0-9a-f-]+\}\] AS \{\s*" + Regex.Escape(calc) + @"\s*\}", mdx);
            Assert.Matches(@"Set \[RowsPostOrder:\{[0-9a-f-]+\}\] AS \{\s*\[Date\]\.\[Year\]\.&\[2024\]\s*\}", mdx);
            // The rows set ends the axis list at AXIS (1). FROM then opens a sub-select whose axis
            // 0 is the slicer set over [Sales Cube], so the slicer is not a WHERE clause.
            Assert.Matches(@"ON AXIS \(1\)\s*FROM\s*\(SELECT\s*\{\s*\[Region\]\.\[Region\]\.&\[North\]\s*\} ON AXIS \(0\)\s*FROM\s*\[Sales Cube\]\s*\)", mdx);
        }

        [Fact]
        public void ATemplateNeedingTimeContextIsEvaluatedAtTheSlicersTimeMember()
        {
            // DefaultValue.Mock makes any member without a setup that returns an interface hand
            // back another mock instead of null. Only [Date].[Year] answers true to
            // IsTimeHierarchy.
            var cubeDef = new Mock<ICubeDefinition> { DefaultValue = DefaultValue.Mock };
            cubeDef.Setup(c => c.IsTimeHierarchy("[Date].[Year]")).Returns(true);
            var factory = new Mock<ICubeDefinitionFactory>();
            factory.Setup(f => f.GetCubeDef(It.IsAny<ICubeConnectionInfo>())).Returns(cubeDef.Object);
            // RequiresTimeContext is the flag under test. The Sum that wraps SelectExpression in
            // the asserted text comes from it.
            var template = new ExpressionTemplate { Id = Guid.NewGuid(), Type = TemplateType.Numeric, SelectExpression = "[Measures].[Sales]", RequiresTimeContext = true };
            var instance = new NumericTemplateInstance(new ExpressionTemplateInstance(new ResourceReference<ExpressionTemplate>(template, ResourceReferenceType.Persisted)));
            var query = new AnalysisQuery
            {
                Axes =
                {
                    new Axis(AxisEnum.Columns, instance.ToSet()),
                    new Axis(AxisEnum.Rows, new Member("[Region].[Region].&[North]", "[Region].[Region]").ToSet()),
                }
            };
            // The slicer's year member lies on the one hierarchy marked as time, so it supplies
            // the time context.
            query.ExternalFilterProviders.Add(new SetListFilterProvider(new SetList(new Member("[Date].[Year].&[2024]", "[Date].[Year]").ToSet()), _connection));

            string mdx;
            // Both overrides last only for the generation call, nested inside the constructor's
            // factory override.
            using (CubeDefinitionFactory.Override(factory.Object))
            using (AmoDataManagerFactory.Override(new Mock<IAmoDataManagerFactory> { DefaultValue = DefaultValue.Mock }.Object))
                mdx = query.GetMdxCommandText("Sales Cube", _connection);

            // The template's value is read at the slicer's year: summed over the one tuple of time current members.
            Assert.Matches(@"Member \[Measures\]\.\[Calc[^\]]+\] AS Sum\(\s*\[Date\]\.\[Year\]\.&\[2024\]\s*,\s*\(\[Measures\]\.\[Sales\]\)\s*\)", mdx);
        }

        [Fact]
        public void AFormulaIsAcceptedAndOneWithTwoMeasuresSideBySideIsRefused()
        {
            var formula = new Formula(FormulaType.Numeric, new Member("[Measures].[Sales]", "[Measures]"));
            // Validate reports through its result and also sets Valid on the formula itself, which
            // the next assertion reads.
            Assert.True(new FormulaValidator(formula).Validate(_connection).IsValid);
            Assert.True(formula.Valid);

            // Nothing between two members of one hierarchy: no MDX could join them.
            var broken = new Formula(FormulaType.Numeric, new Member("[Measures].[Sales]", "[Measures]"), new Member("[Measures].[Cost]", "[Measures]"));

            var report = new FormulaValidator(broken).Validate(_connection);

            Assert.False(report.IsValid);
            Assert.False(broken.Valid);
            // FormulaValidated is true even though validation failed, so it records that the check
            // ran, not that it passed.
            Assert.True(broken.FormulaValidated);
        }
    }
}
