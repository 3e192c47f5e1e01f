using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Resources;

namespace GarmeFen.Portal.Helpers.Attachments
{
    /// <summary>
    /// Picks among every registered attachment generator the ones that support a resource, with no permission checks
    /// (ResourceAttachmentDispatcher adds those). EmptyAttachmentGenerator (format None) supports every resource, so a
    /// hint no generator makes falls back to another format of the resource, else to no attachment.
    /// </summary>
    [InstancePerDependency(As = new[] { typeof(IInsecureResourceAttachmentDispatcher) })]
    public class InsecureResourceAttachmentDispatcher : IInsecureResourceAttachmentDispatcher
    {
        private readonly IEnumerable<IAttachmentGenerator> generators;

        public InsecureResourceAttachmentDispatcher(IEnumerable<IAttachmentGenerator> generators)
        {
            this.generators = generators;
        }

        public bool HasGenerator(Resource resource, FileFormat fileFormat)
            => GetGeneratorsFor(resource.Properties).Any(g => g.Format == fileFormat);

        public IEnumerable<FileFormat> SupportedFormats(Resource resource)
            => GetGeneratorsFor(resource.Properties).Select(g => g.Format).Where(f => f != FileFormat.None).Distinct();

        public IAttachmentGenerator GetSpecificGenerator(Resource resource, FileFormat fileFormat)
            => GetGeneratorsFor(resource.Properties).FirstOrDefault(g => g.Format == fileFormat)
               ?? throw new DownloadFormatNotSupportedException(resource, fileFormat);

        public IAttachmentGenerator GetGenerator(Resource resource, FileFormat fileFormatHint)
        {
            var supporting = GetGeneratorsFor(resource.Properties).ToList();
            return supporting.FirstOrDefault(g => g.Format == fileFormatHint)
                   ?? supporting.FirstOrDefault(g => g.Format != FileFormat.None)
                   ?? supporting.First();
        }

        public IEnumerable<IAttachmentGenerator> GetGeneratorsFor(ResourceProperties properties)
            => generators.Where(g => g.SupportsResource(properties));
    }
}
