/*
 * Builds a pipeline whose only step defines one SQL expression calculation, then asks the
 * container-resolved PipelineColumnSettingsSummaryBuilder for that column's summary nodes. The
 * test walks the node tree down to the one string node and checks that the expression's
 * placeholder shows the dependency's name.
 */
using System;
using System.Linq;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class PipelineColumnSettingsSummaryTests
    {
        // A pipeline column's summary ends with its settings, taken from the step that defines them: for a SQL expression
        // calculation, the expression with each dependency shown as $Name$ in its {n} place.
        [Fact]
        public void A_calculated_columns_settings_show_its_expression_with_its_dependencies()
        {
            var columnId = ColumnId.New();
            // {0} stands for the first entry in Dependencies, here the pipeline reference named
            // Sales.
            var calculation = new SqlExpressionCalculationSettings(columnId, new DisplayName("Margin"))
            {
                Expression = "{0} * 0.2",
                Dependencies = { new PipelineReferenceState(DomainObjectId.New(), Guid.Empty, "Sales") }
            };
            // The step mock exposes the calculation and empty lookup settings; the builder has to
            // find the column's definition in this step.
            var step = Mock.Of<IStepState>(s => s.CalculationTransformSettings == new CalculationTransformSettings(new[] { calculation })
                                                && s.LookupTransformSettings == new LookupTransformSettings());
            var pipeline = Mock.Of<IPipelineState>(p => p.Steps == new[] { step });
            var context = new PipelineSummaryContext(Guid.NewGuid(), pipeline, false, Mock.Of<ISummaryResourceProvider>());

            // Resolved from the plug-in container, so the builder gets its real collaborators
            // rather than mocks.
            var nodes = ModellerModuleContainerTests.PluginContainer().Build().Resolve<PipelineColumnSettingsSummaryBuilder>()
                .Build(columnId, context).ToList();

            // Expected shape: exactly one indented node, holding one property node, holding one
            // string node; any extra node at a level fails Single.
            var expression = nodes.OfType<IndentedNode>().Single().Children.OfType<PropertyNode>().Single().Children.OfType<StringNode>().Single();
            // "{0} * 0.2" with Sales as dependency 0 becomes "$Sales$ * 0.2".
            Assert.Equal("$Sales$ * 0.2", expression.Value);
        }
    }
}
