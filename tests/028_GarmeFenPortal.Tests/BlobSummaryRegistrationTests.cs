using System;
using System.Linq;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Models.Blobs;
using GarmeFen.Resources.Blobs;
using Moq;
using Pelvazo.DependencyInjection;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class BlobSummaryRegistrationTests
    {
        // The blob summary hands each blob to the builder registered for its type; the image builder is marked for both
        // images and SVG images ([ImplementationFor] twice), and the summary builder resolves with both keys in its index.
        [Fact]
        public void An_svg_blob_is_summarized_by_the_image_builder()
        {
            var builder = new AutofacContainerBuilder();
            var assemblies = StartTests.PortalAssemblies();
            builder.RegisterAttributedClasses(assemblies.Assemblies.ToArray());
            builder.DefaultRegistrations(assemblies);
            builder.RegisterInstance(Mock.Of<IResourceContentUrlHelper>()).As<IResourceContentUrlHelper>();
            builder.RegisterInstance(Mock.Of<IResourceIconProvider>()).As<IResourceIconProvider>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Resources.IResourceTypeInfoManager>()).As<GarmeFen.Core.Resources.IResourceTypeInfoManager>();
            var container = builder.Build();

            Assert.IsType<BlobSummaryBuilder>(container.Resolve<IBlobSummaryBuilder>());
            var builders = container.Resolve<IIndex<Type, IBlobResourceSummaryBuilder>>();
            Assert.IsType<ImageBlobResourceSummaryBuilder>(builders[typeof(SvgBlob)]);
            Assert.IsType<ImageBlobResourceSummaryBuilder>(builders[typeof(ImageBlob)]);
        }
    }
}
