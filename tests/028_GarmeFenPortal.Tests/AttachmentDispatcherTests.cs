/*
 * One test of how InsecureResourceAttachmentDispatcher chooses a generator. It uses a PDF
 * generator that supports any resource, an Excel one that supports none, and the empty generator.
 * The resource type registry is built from the resource assemblies and put into the static
 * ResourceTypeInfoManager.Instance before the rich text object is passed to the dispatcher.
 */
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers.Attachments;
using GarmeFen.Resources;
using GarmeFen.Resources.RichTextObjects;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // Choosing an attachment's generator (ResourceAttachmentDispatcher over InsecureResourceAttachmentDispatcher): the
    // generators that support the resource, the asked-for format first; a format it can't be had in falls back to one
    // it can, and a resource with none is sent without an attachment.
    [Collection("PortalStatics")]
    public class AttachmentDispatcherTests
    {
        [Fact]
        public void AnAttachmentComesInTheAskedFormatElseInOneTheResourceHasElseNone()
        {
            var pdf = Mock.Of<IAttachmentGenerator>(g => g.Format == FileFormat.Pdf && g.SupportsResource(It.IsAny<ResourceProperties>()) == true);
            var excel = Mock.Of<IAttachmentGenerator>(g => g.Format == FileFormat.Excel && g.SupportsResource(It.IsAny<ResourceProperties>()) == false);
            var empty = new EmptyAttachmentGenerator();
            var dispatcher = new InsecureResourceAttachmentDispatcher(new[] { empty, excel, pdf });
            var types = new Pelvazo.DependencyInjection.Autofac.AutofacContainerBuilder();
            types.RegisterInstance(Mock.Of<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>(p =>
                p.Assemblies == new[] { typeof(Resource).Assembly, typeof(RichTextObject).Assembly })).As<Pelvazo.Reflection.Assemblies.IPelvazoAssemblyProvider>();
            // The attributed classes in both assemblies are registered into the same builder from
            // which the type info manager is then resolved.
            types.RegisterAttributedClasses(typeof(Resource).Assembly, typeof(RichTextObject).Assembly);
            ResourceTypeInfoManager.Instance = types.Build().Resolve<IResourceTypeInfoManager>();
            var report = new RichTextObject { Name = new GarmeFen.Core.Localization.LocalizableString("Sales") };

            Assert.Same(pdf, dispatcher.GetGenerator(report, FileFormat.Pdf));
            // Excel is asked for but nothing supports it, so the PDF generator is returned as the
            // fallback.
            Assert.Same(pdf, dispatcher.GetGenerator(report, FileFormat.Excel));
            Assert.Equal(new[] { FileFormat.Pdf }, dispatcher.SupportedFormats(report).ToArray());
            // GetSpecificGenerator has no fallback and throws instead.
            Assert.Throws<DownloadFormatNotSupportedException>(() => dispatcher.GetSpecificGenerator(report, FileFormat.Excel));
            // With only the empty and Excel generators, nothing supports the report, so the empty
            // generator is chosen. The first dispatcher passed it over for PDF even though it was
            // listed first.
            Assert.Same(empty, new InsecureResourceAttachmentDispatcher(new IAttachmentGenerator[] { empty, excel }).GetGenerator(report, FileFormat.Pdf));
        }
    }
}
