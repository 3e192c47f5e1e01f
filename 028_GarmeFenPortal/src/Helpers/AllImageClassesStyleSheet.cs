/*
 * Builds one Less style sheet of image classes from every image the provider supplies, generated
 * the first time Content or Hash is read and reused after that. It declares no dependencies.
 */
using System.Collections.Generic;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Text;
using Pelvazo.Web.Core.StyleSheets;
using System;

namespace GarmeFen.Portal.Helpers
{
    public class AllImageClassesStyleSheet : IStyleSheet
    {
        private readonly IAllImageContentProvider _imageContentProvider;
        private readonly IImageClassesContentBuilder _contentBuilder;
        private readonly Lazy<Less> _content;
        public static readonly string StyleSheetId = "ImageClasses";

        public AllImageClassesStyleSheet(IAllImageContentProvider imageContentProvider, IImageClassesContentBuilder contentBuilder)
        {
            _imageContentProvider = imageContentProvider;
            _contentBuilder = contentBuilder;
            // Lazy with the default thread-safety mode runs GenerateStyleSheet only once, even
            // when several threads read Content at the same time.
            _content = new Lazy<Less>(GenerateStyleSheet);
        }

        public string Id => StyleSheetId;
        public Less Content => _content.Value;
        public IEnumerable<string> Dependencies
        {
            get { yield break; }
        }

        private Less GenerateStyleSheet()
        {
            return new Less(_contentBuilder.Build(_imageContentProvider.Images));
        }

        public string Hash()
        {
            // Reading Content here triggers generation if it has not run yet.
            return Content.Value.MD5Hash();
        }
    }
}
