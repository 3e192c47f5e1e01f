/*
 * Adds to the assembly content factory a way to create a style sheet from an assembly resource
 * name with a class restriction.
 */
using System.Reflection;
using Pelvazo.Web.Core.Content;

namespace Pelvazo.Web.Core.StyleSheets
{
    public interface IEmbeddedStyleSheetFactory : IAssemblyContentFactory<IStyleSheet>
    {
        IStyleSheet Create(Assembly assembly, string resourceName, string classRestriction);
    }
}
