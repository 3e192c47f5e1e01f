/*
 * Caches reflection data in two levels: one ReflectedTypeInfo per Type in a global dictionary, and
 * inside each one a ReflectedPropertyInfo per property name. Getter and setter delegates are built
 * through DynamicMethodCompiler on first access and then reused. Every cache is a plain Dictionary
 * or field guarded by its own lock. Entries are never removed, so the cache lives as long as the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelvazo.Reflection
{
    public static class ReflectionCache
    {
        private static IDictionary<Type, ReflectedTypeInfo> 
            _globalInfoCache = new Dictionary<Type, ReflectedTypeInfo>();

        public static IReflectedTypeInfo GetReflectionTypeInfo(Type objectType)
        {
            ReflectedTypeInfo info;
            // Lookup and insert happen under one lock, so each Type gets exactly one
            // ReflectedTypeInfo and every caller shares it.
            lock (_globalInfoCache)
            {
                if (!_globalInfoCache.TryGetValue(objectType, out info))
                {
                    info = new ReflectedTypeInfo(objectType);
                    _globalInfoCache[objectType] = info;
                }
            }
            return info;
        }

        public static IReflectedTypeInfo GetReflectionTypeInfo(object instance)
            => ReflectionCache.GetReflectionTypeInfo(instance.GetType());

        /// <summary>
        /// Fills a caller-held field lazily. A non-null field is left as is, even if it belongs to
        /// another type.
        /// </summary>
        public static void UpdateReflectionTypeInfo(object instance, ref IReflectedTypeInfo typeCache)
        {
            if (typeCache == null) typeCache = GetReflectionTypeInfo(instance);
        }

        private class ReflectedTypeInfo : IReflectedTypeInfo
        {
            /// <summary>
            /// Set once in the constructor. It is the type whose properties and app-specific data
            /// this instance caches.
            /// </summary>
            private Type ObjectType { get; }
            private object _appSpecificTypeInfo;
            private IDictionary<string, ReflectedPropertyInfo> 
                _propertyInfoCache = new Dictionary<string, ReflectedPropertyInfo>();
            private object _appSpecificTypeInfoLock = new object();

            public ReflectedTypeInfo(Type objectType)
            {
                ObjectType = objectType;
            }

            public IReflectedPropertyInfo GetPropertyInfo(string propertyName)
            {
                ReflectedPropertyInfo info;
                lock (_propertyInfoCache)
                {
                    if (!_propertyInfoCache.TryGetValue(propertyName, out info))
                    {
                        // Unknown names are cached as well. In that case GetProperty returns null,
                        // and the resulting entry's handlers are null. An ambiguous name makes
                        // GetProperty throw, and nothing is cached.
                        info = new ReflectedPropertyInfo(ObjectType, ObjectType.GetProperty(propertyName));
                        _propertyInfoCache[propertyName] = info;
                    }
                }
                return info;
            }

            /// <summary>
            /// One slot holds the data for the type, whatever T is. The first non-null loader
            /// result is kept, and later calls cast it to their own T. A null result is not kept,
            /// so the loader runs again on the next call. The loader runs inside the lock.
            /// </summary>
            public T GetAppSpecificInfo<T>(Func<Type, IReflectedTypeInfo, T> appSpecificLoader)
            {
                lock (_appSpecificTypeInfoLock)
                {
                    if (_appSpecificTypeInfo == null)
                    {
                        _appSpecificTypeInfo = appSpecificLoader(ObjectType, this);
                    }
                    return (T)_appSpecificTypeInfo;
                }
            }
        }

        private class ReflectedPropertyInfo : IReflectedPropertyInfo
        {
            public PropertyInfo PropertyInfo { get; }
            public Type ObjectType { get; }
            private GetHandler _getHandler;
            private SetHandler _setHandler;
            /// <summary>
            /// Shared by both handler properties, so building a getter and building a setter on one
            /// property never run at the same time.
            /// </summary>
            private object _lock = new object();

            public ReflectedPropertyInfo(Type objectType, PropertyInfo propertyInfo)
            {
                ObjectType = objectType;
                PropertyInfo = propertyInfo;
            }

            public GetHandler GetHandler
            {
                get
                {
                    lock (_lock)
                    {
                        // Returns null for a property that was not found, so callers must check
                        // before invoking the handler.
                        if (PropertyInfo == null) return null;

                        if (_getHandler == null)
                        {
                            // Built only on the first request, and the cached delegate is returned
                            // afterwards.
                            _getHandler = DynamicMethodCompiler.CreateGetHandler(
                                PropertyInfo.ReflectedType, PropertyInfo);
                        }
                        return _getHandler;
                    }
                }
            }

            public SetHandler SetHandler
            {
                get
                {
                    lock (_lock)
                    {
                        if (PropertyInfo == null) return null;

                        if (_setHandler == null)
                        {
                            _setHandler = DynamicMethodCompiler.CreateSetHandler(
                                PropertyInfo.ReflectedType, PropertyInfo);
                        }
                        return _setHandler;
                    }
                }
            }
        }
    }
}
