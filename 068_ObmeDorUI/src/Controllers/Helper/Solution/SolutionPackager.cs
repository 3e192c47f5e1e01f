/*
 * Serializes a single SolutionResource to bytes through the resource exporter, and reads it back
 * through a disconnected resource set. Pack wraps the solution as the only resource in the set.
 * Unpack takes the SolutionResource from the set's root resources and throws
 * InvalidSolutionContentException when none is found.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    [SingleInstance(As = new[] { typeof(ISolutionPackager) })]
    public class SolutionPackager : ISolutionPackager
    {
        private readonly IDisconnectedResourceSetFactory _disconnectedResourceSetFactory;
        private readonly IResourceExporter _resourceExporter;

        public SolutionPackager(IDisconnectedResourceSetFactory disconnectedResourceSetFactory, IResourceExporter resourceExporter)
        {
            _disconnectedResourceSetFactory = disconnectedResourceSetFactory;
            _resourceExporter = resourceExporter;
        }

        public SolutionResource Unpack(byte[] packedData)
        {
            var disconnectedResourceSet = _disconnectedResourceSetFactory.Create(packedData);

            // Only root resources are searched, and only those of type SolutionResource. A null
            // result makes the package be rejected below.
            var solutionResource = disconnectedResourceSet.RootResources.Select(i => i.Resource).OfType<SolutionResource>().SingleOrDefaultIfMore();
            if (solutionResource == null)
                throw new InvalidSolutionContentException();

            return solutionResource;
        }

        public byte[] Pack(SolutionResource solutionResource)
        {
            var resourceSet = new DisconnectedResourceSet(new DirectlyPreparedResourceSet(new []{ solutionResource }, Enumerable.Empty<Resource>()));

            // The format is pinned to Latest (the other version's Version1: the format this build
            // writes and reads); changing it also changes what UpgradeBinary writes out for every
            // stored solution.
            return _resourceExporter.Export(resourceSet, true, ExportVersion.Latest);
        }
    }

    /// <summary>
    /// Thrown by Unpack when the package holds no solution resource. Any content build or upgrade
    /// that unpacks therefore throws it too.
    /// </summary>
    public class InvalidSolutionContentException : Exception
    {
        public InvalidSolutionContentException()
            : base("Solution content package doesn't contain valid solution resource")
        { }
    }
}
