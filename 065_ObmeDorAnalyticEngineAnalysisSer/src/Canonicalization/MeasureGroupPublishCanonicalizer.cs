/*
 * Sorts a measure group's dimension relationships by cube dimension Id, so the same group always
 * lists them in the same order. The cube canonicalizer calls this for each of a cube's measure
 * groups.
 */
using System.Linq;

using Autofac.AttributeExtensions;

using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Canonicalization
{
    [SingleInstance(As = new[] { typeof(IMeasureGroupPublishCanonicalizer) })]
    internal class MeasureGroupPublishCanonicalizer : IMeasureGroupPublishCanonicalizer
    {
        public void Canonicalize(MeasureGroup measureGroup)
        {
            CanonicalizeRelationships(measureGroup);
        }

        private static void CanonicalizeRelationships(MeasureGroup measureGroup)
        {
            measureGroup.Dimensions = measureGroup.Dimensions.OrderBy(r => r.CubeDimensionId)
                             .ToArray();
        }
    }
}
