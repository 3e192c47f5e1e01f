/*
 * Converts between solution resources and installed content, and hands all byte work to
 * ISolutionPackager. Building from properties wraps a SolutionResource with no metadata. Building
 * from bytes unpacks the data and attaches the given metadata. ToContentBinaryData packs the
 * solution. The class is registered once as the solution content builder and again, keyed to
 * SolutionResource, as a typed content builder.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Contents;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Content.Installed;
using ObmeDor.UI.Resources;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    /// <summary>
    /// Map responsible for creating and serializing byte data used by
    /// solution resources.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISolutionContentBuilder) })]
    [SingleInstance(Key = typeof(SolutionResource), As = new[] { typeof(ITypedContentBuilder) })]
    public class SolutionContentBuilder : ISolutionContentBuilder
    {
        private readonly ISolutionPackager _solutionPackager;

        public SolutionContentBuilder(ISolutionPackager solutionPackager)
        {
            _solutionPackager = solutionPackager;
        }

        public InstalledContent Build(IContentProperties contentData)
        {
            // The installed content id reuses the solution's own Id, and the metadata is passed as
            // null.
            return contentData.IfIs<SolutionResource, InstalledContent>(solution => new InstalledSolutionContent(new InstalledContentId(solution.Id), solution, null));
        }

        public InstalledContent Build(InstalledContentId installedContentId, byte[] data, InstalledContentMetadata installedContentMetadata)
        {
            // Unpack throws InvalidSolutionContentException when it finds no solution resource in
            // the bytes.
            return new InstalledSolutionContent(installedContentId, _solutionPackager.Unpack(data), installedContentMetadata);
        }

        public byte[] ToContentBinaryData(IContentProperties contentData)
        {
            return contentData.IfIs<SolutionResource, byte[]>(solution => _solutionPackager.Pack(solution));
        }

        // The returned bytes are always in the format Pack writes, whatever format the input was
        // in.
        public byte[] UpgradeBinary(byte[] data)
        {
            // Running all breaking changes logic by unpacking and packing solution data
            return _solutionPackager.Pack(_solutionPackager.Unpack(data));
        }
    }
}
