/*
 * Puts a cube into a fixed order before publishing by sorting its dimensions and measure groups by
 * Id. It then hands each measure group, in its new order, to the injected measure group
 * canonicalizer, which sorts that group's relationships. A collection that is null is skipped and
 * stays null.
 */
using System.Linq;

using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Canonicalization
{
    [SingleInstance(As = new[] { typeof(ICubePublishCanonicalizer) })]
    internal class CubePublishCanonicalizer : ICubePublishCanonicalizer
    {
        private readonly IMeasureGroupPublishCanonicalizer measureGroupCanonicalizer;

        public CubePublishCanonicalizer(IMeasureGroupPublishCanonicalizer measureGroupPublishCanonicalizer)
        {
            measureGroupCanonicalizer = measureGroupPublishCanonicalizer;
        }

        public void Canonicalize(Cube cube)
        {
            CanonicalizeDimensions(cube);
            CanonicalizeMeasureGroups(cube);
        }

        private void CanonicalizeMeasureGroups(Cube cube)
        {
            if (cube.MeasureGroups == null)
            {
                return;
            }

            // OrderBy is a stable sort, so groups that share an Id keep their input order. The
            // result is a new array that holds the same group objects.
            cube.MeasureGroups = cube.MeasureGroups.OrderBy(m => m.Id)
                                     .ToArray();

            cube.MeasureGroups.ForEach(measureGroupCanonicalizer.Canonicalize);
        }

        private static void CanonicalizeDimensions(Cube cube)
        {
            if (cube.Dimensions == null)
            {
                return;
            }

            cube.Dimensions = cube.Dimensions.OrderBy(d => d.Id)
                                .ToArray();
        }
    }
}
