/*
 * Creates one item from a named resource in an assembly; covariant in T.
 */
using System.Reflection;

namespace Pelvazo.Web.Core.Content
{
    public interface IAssemblyContentFactory<out T>
    {
        T Get(Assembly assembly, string resourceName);
    }
}
