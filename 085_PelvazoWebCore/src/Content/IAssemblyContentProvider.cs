/*
 * Lists content items from an assembly, typed by the covariant parameter T.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Pelvazo.Web.Core.Content
{
    public interface IAssemblyContentProvider<out T>
    {
        IEnumerable<T> GetAllContent(Assembly assembly);
    }
}
