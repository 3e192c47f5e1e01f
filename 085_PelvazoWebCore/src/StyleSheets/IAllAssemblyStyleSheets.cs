using System.Collections.Generic;

namespace Pelvazo.Web.Core.StyleSheets
{
    /// <summary>
    /// The style sheets that the product's assemblies carry.
    /// </summary>
    public interface IAllAssemblyStyleSheets : IEnumerable<IStyleSheet>
    {
    }
}
