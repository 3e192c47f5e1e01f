/*
 * Renders an embedded image resource into an image blob. The renderer is chosen by the file
 * extension of the resource name and fed raw bytes from the data loader. The XAML and SVG
 * renderers also receive URL parameters, while PNG gets only the bytes. The static Current
 * property offers a lazily built instance with a default data loader, for callers that do not go
 * through the container.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Portal.Helpers.ImageRenderers;
using GarmeFen.Resources.Blobs;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
   [Autofac.AttributeExtensions.SingleInstanceAttribute(As = new [] { typeof(IEmbeddedImageRenderer) })]
   public class EmbeddedImageRenderer : IEmbeddedImageRenderer
   {
      private readonly IEmbeddedImageDataLoader _imageDataLoader;
      // Backs Current and is filled on first access.
      private static IEmbeddedImageRenderer _current;

      public EmbeddedImageRenderer([NotNull]IEmbeddedImageDataLoader imageDataLoader)
      {
         _imageDataLoader = imageDataLoader;
      }

      public static IEmbeddedImageRenderer Current => _current ?? (_current = new EmbeddedImageRenderer(new EmbeddedImageDataLoader()));

      public ImageBlob Render(EmbeddedImage embeddedImage)
      {
         // Without arguments, renderers receive an empty parameter list.
         return Render(embeddedImage, Array.Empty<UrlParameter>());
      }

      public ImageBlob Render(EmbeddedImage embeddedImage, [NotNull] IEnumerable<UrlParameter> args)
      {
         // Extensions are matched ignoring case, so "Logo.SVG" goes to the SVG renderer. Raw data
         // is loaded only after an extension matches.
         if (embeddedImage.ResourceName.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
            return new XamlRenderer(GetRawData(embeddedImage), args).CreateImageBlob();

         if (embeddedImage.ResourceName.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
            return new PngRenderer(GetRawData(embeddedImage)).CreateImageBlob();

         if (embeddedImage.ResourceName.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
            return new SvgRenderer(GetRawData(embeddedImage), args).CreateImageBlob();

         // Any other extension yields null, which DataUriImageUrlBuilder turns into an empty URL.
         return null;
      }

      private byte[] GetRawData(EmbeddedImage embeddedImage)
      {
         return _imageDataLoader.GetRawData(embeddedImage);
      }
   }
}
