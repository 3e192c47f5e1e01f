/*
 * Creates an IStyleSheet from an assembly resource name, an optional class restriction and theme
 * components.
 */
using System.Reflection;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Helpers.StyleSheets;

public interface IResourceContentStyleSheetFactory
{
    IStyleSheet Create(Assembly assembly, string resourceName, string? classRestriction, IStyleSheet themeComponents);
}
