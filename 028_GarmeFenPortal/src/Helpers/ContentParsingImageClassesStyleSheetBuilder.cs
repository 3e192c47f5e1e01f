using System.Linq;
using JetBrains.Annotations;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Primitives;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers
{
   /// <summary>
   /// Creates style sheets based on images that are being referenced in content
   /// </summary>
   public class ContentParsingImageClassesStyleSheetBuilder : IContentParsingImageClassesStyleSheetBuilder
   {
      private readonly IFilteredImageContentProvider _filteredImageContentProvider;
      private readonly IImageClassesContentBuilder _contentBuilder;

      public ContentParsingImageClassesStyleSheetBuilder([NotNull] IFilteredImageContentProvider filteredImageContentProvider,
         [NotNull]IImageClassesContentBuilder contentBuilder)
      {
         _filteredImageContentProvider = filteredImageContentProvider;
         _contentBuilder = contentBuilder;
      }

      /// <summary>
      /// The empty-input case is left to the image provider and content builder; the sheet is
      /// always named "Images" and its content is compiled as Less.
      /// </summary>
      public IStyleSheet Build(string html)
      {
         // get the images from the content
         var filteredImages = _filteredImageContentProvider.GetImagesForHtml(html);

         // get the content all wrapped in the classes
         var styleSheetContent = _contentBuilder.Build(filteredImages);
         
         // and slap it into a style sheet
         return new CustomStyleSheet("Images", new Less(styleSheetContent));
      }
   }
}
