/*
 * Defines the portal views for individual blob kinds, each registered in the container as one
 * shared instance under both IResourceView and IWebFormsResourceView. Four views extend
 * BlobView<T> and add only an icon path and an icon name. The XAML PNG and SVG views extend
 * ImageResourceViewBase<T> instead and override only the selection items.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Blobs;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Blobs
{
    /// <summary>
    /// Listing both interfaces lets the one shared instance be resolved through either service.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class PdfBlobView : BlobView<PdfBlob>
    {
        // Both icon members ignore resourceProperties, so every PDF blob shows the same sprited
        // SVG and icon name.
        public override ContentPath IconPath(ResourceProperties resourceProperties) => PortalContent.Images_Sprited_pdf_blob_svg;
        public override IconName IconName(ResourceProperties resourceProperties) => IconNames.PdfBlob;
    }

    /// <summary>
    /// The global-qualified type names the Core blob class, avoiding any same-named type in the
    /// imported GarmeFen.Resources.Blobs namespace.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class TextBlobView : BlobView<global::GarmeFen.Core.Resources.Blobs.TextBlob>
    {
        public override ContentPath IconPath(ResourceProperties resourceProperties) => PortalContent.Images_Sprited_text_blob_svg;
        public override IconName IconName(ResourceProperties resourceProperties) => IconNames.TextBlob;
    }

    [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class XmlBlobView : BlobView<global::GarmeFen.Core.Resources.Blobs.XmlBlob>
    {
        public override ContentPath IconPath(ResourceProperties resourceProperties) => PortalContent.Images_Sprited_xml_blob_svg;
        public override IconName IconName(ResourceProperties resourceProperties) => IconNames.XmlBlob;
    }

    [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class CompressedBlobView : BlobView<global::GarmeFen.Core.Resources.Blobs.CompressedBlob>
    {
        // Compressed blobs use the zip sprite and the ZipBlob icon name.
        public override ContentPath IconPath(ResourceProperties resourceProperties) => PortalContent.Images_Sprited_zip_blob_svg;
        public override IconName IconName(ResourceProperties resourceProperties) => IconNames.ZipBlob;
    }

    /// <summary>
    /// Not a BlobView subclass, so ResourceType and ConsumerViewSupported come from
    /// ImageResourceViewBase rather than the BlobView overrides.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IResourceView), typeof(IWebFormsResourceView) })]
    public class XamlPngBlobViewResourceView : ImageResourceViewBase<XamlPngBlob>, IWebFormsResourceView, IResourceView
    {
        // A new empty array is built on each read, so XAML PNG blobs offer no selection items.
        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems => new IResourceSelectionItem[0];
    }

    [SingleInstance(As = new[] {typeof(IResourceView), typeof(IWebFormsResourceView)})]
    public class SvgBlobViewResourceView : ImageResourceViewBase<SvgBlob>, IWebFormsResourceView, IResourceView
    {
        // SVG blobs likewise offer no selection items.
        public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems => new IResourceSelectionItem[0];
    }
}
