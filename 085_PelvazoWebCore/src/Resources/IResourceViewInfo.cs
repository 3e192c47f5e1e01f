/*
 * Declares the style sheets a resource view uses on screen and the ones it uses for printing.
 */
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Resources
{
    public interface IResourceViewInfo
    {
        IEnumerable<string> ResourceStyleSheets { get; }
        IEnumerable<string> PrintStyleSheets { get; }
    }
}
