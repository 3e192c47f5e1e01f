/*
 * Defines untyped getter and setter delegates, and a contract that bundles a property's owning
 * type and PropertyInfo with its lazily built accessors.
 */
using System;
using System.Reflection;

namespace Pelvazo.Reflection
{
    public delegate object GetHandler(object source);
    public delegate void SetHandler(object source, object value);

    public interface IReflectedPropertyInfo
    {
        Type ObjectType { get; }
        PropertyInfo PropertyInfo { get; }
        GetHandler GetHandler { get; }
        SetHandler SetHandler { get; }
    }
}
