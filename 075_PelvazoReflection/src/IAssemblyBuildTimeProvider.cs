/*
 * Contract for reporting the build time of a given assembly as a DateTime.
 */
using System;
using System.Reflection;

namespace Pelvazo.Reflection
{
    public interface IAssemblyBuildTimeProvider
    {
        DateTime BuildTime(Assembly assembly);
    }
}
