/*
 * Contract for per-type reflection data: cached property accessors and one slot for
 * application-specific data.
 */
using System;

namespace Pelvazo.Reflection
{
    public delegate object InstantiateObjectHandler();

    public interface IReflectedTypeInfo
    {
        IReflectedPropertyInfo GetPropertyInfo(string propertyName);

        T GetAppSpecificInfo<T>(Func<Type, IReflectedTypeInfo, T> appSpecificLoader);
    }
}
