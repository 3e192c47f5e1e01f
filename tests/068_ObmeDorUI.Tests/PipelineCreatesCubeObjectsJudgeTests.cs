/*
 * Tests PipelineCreatesCubeObjectsJudge with mocked name providers that give the pipeline one
 * measure and one dimension. Report cube objects are built as case-insensitive names. The judge
 * must find a match through a dimension alone, through a measure alone, and no match for unrelated
 * names.
 */
using Moq;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.UI.Controllers.Helper;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class PipelineCreatesCubeObjectsJudgeTests
    {
        // A report depends on a pipeline (PipelineAnalyticsDependentsProvider, the solution import) when the cube objects its
        // query parts name include one the pipeline generates: here a dimension and a measure named in another letter case.
        [Fact]
        public void A_pipeline_creates_the_dimensions_and_measures_a_report_names_whatever_their_case()
        {
            var pipeline = Mock.Of<IPipeline>(p => p.Analytics == Mock.Of<IPipelineAnalytics>(a => a.MeasureGroupEnabled == false));
            // The identifiers generator is a bare mock; the pipeline's names come from the measure
            // provider ("Sales Amount") and the dimension provider ("Customer").
            var judge = new PipelineCreatesCubeObjectsJudge(Mock.Of<ICubeIdentifiersGenerator>(),
                Mock.Of<IPipelineMeasureNamesProvider>(m => m.MeasureNames(pipeline) == new[] { "Sales Amount" }),
                Mock.Of<IPipelineDimensionNameProvider>(d => d.DimensionNames(pipeline) == new[] { "Customer" }));

            // "CUSTOMER" matches "Customer" through the dimension list alone, with no measures
            // given.
            Assert.True(judge.PipelineCreatesCubeObjects(pipeline, Objects(dimensions: new[] { "CUSTOMER" })));
            Assert.True(judge.PipelineCreatesCubeObjects(pipeline, Objects(measures: new[] { "sales amount" })));
            // Neither "Product" nor "Cost" is among the pipeline's names, so there is no match.
            Assert.False(judge.PipelineCreatesCubeObjects(pipeline, Objects(dimensions: new[] { "Product" }, measures: new[] { "Cost" })));
        }

        /// <summary>
        /// Builds the legacy object set from dimensions, an empty middle list and measures; a list
        /// left out is null and becomes empty in Names.
        /// </summary>
        private static LegacyPipelineCubeObjects Objects(string[] dimensions = null, string[] measures = null)
            => new LegacyPipelineCubeObjects(Names(dimensions), Names(new string[0]), Names(measures));

        /// <summary>
        /// Wraps each string as a CaseInsensitiveCubeObjectName; a null array gives an empty
        /// result.
        /// </summary>
        private static CaseInsensitiveCubeObjectName[] Names(string[] names)
            => System.Array.ConvertAll(names ?? new string[0], n => new CaseInsensitiveCubeObjectName(n));
    }
}
