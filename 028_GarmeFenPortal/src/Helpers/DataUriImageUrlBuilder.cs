/*
 * Turns an embedded image into a base64 data URI. It renders the image to a blob, then hands the
 * blob's MIME type and bytes to the HTML image embedder. When rendering gives no blob, the result
 * is an empty string.
 */
using System;
using Autofac.AttributeExtensions;
using JetBrains.Annotations;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
   [SingleInstance(As = new []{ typeof(IDataUriImageUrlBuilder) })]
   public class DataUriImageUrlBuilder : IDataUriImageUrlBuilder, IImageUrlBuilder
   {
      private readonly IEmbeddedImageRenderer _embeddedImageRenderer;
      private readonly IHtmlImageEmbedder _htmlImageEmbedder;

      public DataUriImageUrlBuilder([NotNull] IEmbeddedImageRenderer embeddedImageRenderer, [NotNull]IHtmlImageEmbedder htmlImageEmbedder)
      {
         _embeddedImageRenderer = embeddedImageRenderer;
         _htmlImageEmbedder = htmlImageEmbedder;
      }

      public string BuildUrl(EmbeddedImage embeddedImage)
      {
         // if we cant find the image, just give back a blank "dataURI"
         var imageBlob = _embeddedImageRenderer.Render(embeddedImage);
         // EmbeddedImageRenderer returns null for names it has no renderer for, such as one ending
         // in .gif. Such images come out as an empty URL instead of an error.
         if (imageBlob == null)
         {
            return String.Empty;
         }

         return CreateBase64DataUri(imageBlob);
      }

      private string CreateBase64DataUri(IBlob imageBlob)
      {
         return _htmlImageEmbedder.CreateBase64DataUri(imageBlob.MimeType, imageBlob.BinaryData);
      }
   }
}
