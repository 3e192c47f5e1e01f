/*
 * Serves as the content provider that AllAssemblyStyleSheets hands to the assembly provider: for a
 * given assembly it returns the content with the "less" extension, created through the embedded
 * style sheet factory.
 */
using System.Collections.Generic;
using System.Reflection;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core.Content;

namespace Pelvazo.Web.Core.StyleSheets
{
    [SingleInstance(As = new[] { typeof(AssemblyStyleSheetsProvider) })]
    public class AssemblyStyleSheetsProvider : IAssemblyContentProvider<IStyleSheet>
    {
        private readonly IEmbeddedStyleSheetFactory _contentFactory;

        public AssemblyStyleSheetsProvider(IEmbeddedStyleSheetFactory contentFactory)
        {
            _contentFactory = contentFactory;
        }

        public IEnumerable<IStyleSheet> GetAllContent(Assembly assembly)
        {
            return assembly.GetAssemblyContent("less", _contentFactory);
        }
    }
}
