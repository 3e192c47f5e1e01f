/*
 * Reads a cube's version from the "Pelvazo.AnalysisServicesCubeVersion" annotation on its
 * database, and falls back to V2016P0R01 when the annotation is absent.
 */
using System;
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices;
using ObmeDor.Core.Cube;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    [SingleInstance(As = new []{ typeof(ICubeVersionRetriever) })]
    internal class CubeVersionRetriever : ICubeVersionRetriever
    {
        private readonly IAnnotationRetriever _annotationRetriever;

        public CubeVersionRetriever(IAnnotationRetriever annotationRetriever)
        {
            _annotationRetriever = annotationRetriever;
        }

        public CubeVersion RetrieveCubeVersion(Database database)
        {
            if (database == null)
            {
                throw new ArgumentNullException(nameof(database));
            }

            var cubeVersionValue = _annotationRetriever.GetAnnotationValue(database, "Pelvazo.AnalysisServicesCubeVersion");
            if (cubeVersionValue != null)
            {
                // Version.Parse throws on malformed text rather than falling back, so only a
                // missing annotation gets the default. For example, "1.2.3" gives major 1, minor 2
                // and build 3.
                return new CubeVersion(Version.Parse(cubeVersionValue));
            }

            return AnalysisServicesCubeVersion.V2016P0R01;
        }
    }
}
