/*
 * Builds style sheets from resources embedded in an assembly, as one shared registered instance.
 * Create wraps the sheet from Get in a class-restricted sheet, and both use the injected text
 * reader.
 */
using Autofac.AttributeExtensions;
using System.Reflection;
using GarmeFen.Core;
using Pelvazo.Web.Core.Content;

namespace Pelvazo.Web.Core.StyleSheets
{
    [SingleInstance(As = new[] { typeof(IEmbeddedStyleSheetFactory) })]
    public class EmbeddedStyleSheetFactory
        : IEmbeddedStyleSheetFactory
        , IAssemblyContentFactory<IStyleSheet>
    {
        private IEmbeddedTextReader _textReader;

        public EmbeddedStyleSheetFactory(IEmbeddedTextReader textReader)
        {
            _textReader = textReader;
        }

        public IStyleSheet Create(Assembly assembly, string resourceName, string classRestriction)
        {
            // Reusing Get means restricted and unrestricted sheets read the resource the same way.
            return new ClassRestrictedStyleSheet(classRestriction, Get(assembly, resourceName));
        }

        public IStyleSheet Get(Assembly assembly, string resourceName)
        {
            // A new sheet is built on every call; this factory caches nothing.
            return new EmbeddedStyleSheet(resourceName, assembly, _textReader);
        }
    }
}
