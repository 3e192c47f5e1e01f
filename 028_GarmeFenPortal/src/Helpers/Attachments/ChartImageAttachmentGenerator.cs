/*
 * Renders a cell-set resource's chart to a PNG attachment. The chart is first generated as HTML at
 * a pixel size, then converted to an image of the same size. It is registered under its own type
 * as well as IAttachmentGenerator, so callers can resolve it directly and use the overload with an
 * explicit width and height.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers.Email;
using GarmeFen.Portal.Printing;
using GarmeFen.Portal.Printing.Resources.Charts;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Helpers.Attachments
{
    [InstancePerDependency(As = new[] { typeof(ChartImageAttachmentGenerator), typeof(IAttachmentGenerator) })]
    public class ChartImageAttachmentGenerator : IAttachmentGenerator
    {
        private readonly IHtmlToPngConverter htmlToPngConverter;
        private readonly IChartHtmlGenerator chartHtmlGenerator;
        private readonly IResourceTypeInfoManager typeInfoManager;

        public ChartImageAttachmentGenerator(IHtmlToPngConverter htmlToPngConverter, IChartHtmlGenerator chartHtmlGenerator, IResourceTypeInfoManager typeInfoManager)
        {
            this.htmlToPngConverter = htmlToPngConverter;
            this.chartHtmlGenerator = chartHtmlGenerator;
            this.typeInfoManager = typeInfoManager;
        }

        public IFile Create(Resource resource)
        {
            var cellSetResource = (CellSetResource)resource;
            // Without an explicit size, the dimensions stored in the resource's chart appearance
            // are used.
            return Create(resource, cellSetResource.ChartAppearance.Width, cellSetResource.ChartAppearance.Height);
        }

        public IFile Create(Resource resource, int width, int height)
        {
            var cellSetResource = (CellSetResource)resource;
            // The PNG file refers to the in-memory resource instance rather than a stored copy.
            var reference = new MemoryResourceReference(resource);
            var imageBuffer = RenderChart(cellSetResource, width, height);
            return new PngFile(reference, imageBuffer);
        }

        private byte[] RenderChart(CellSetResource cellSetResource, int width, int height)
        {
            // The same width and height go to both the HTML layout and the converter. A mismatch
            // would crop or pad the chart.
            string html = chartHtmlGenerator.GenerateHtml(cellSetResource, new Size<Pixels>((Pixels)width, (Pixels)height));
            using (var imageStream = htmlToPngConverter.Render(html, width, height))
            {
                // ToArray copies the bytes, so the stream can be disposed before the buffer is
                // returned.
                return imageStream.ToArray();
            }
        }

        public bool SupportsResource(ResourceProperties properties)
        {
            var type = typeInfoManager.GetType(properties.ResourceType);
            // Because of &&, ExtendedProperties is cast to CellSetProperties only for cell-set
            // types. Non-cell-set resources never hit that cast.
            return typeof(CellSetResource).IsAssignableFrom(type) && ((CellSetProperties)properties.ExtendedProperties.Value).DisplayChart;
        }

        public FileFormat Format => FileFormat.ChartImage;

    }
}
