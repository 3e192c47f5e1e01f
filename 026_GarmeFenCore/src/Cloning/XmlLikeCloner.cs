/*
 * Clones objects by picking a specialised ICloner for each runtime type and caching it. Clone
 * returns null for null. For anything else it fetches or builds the cloner for the source's exact
 * type and passes the object on. Selection checks value types first, then resource types,
 * dictionaries, arrays, collections with an Add method, ICloneable, the serializable wrapper
 * generics, and finally a property-by-property cloner. The factories receive this instance, so
 * nested values come back through the same cache.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Cloning
{
    public class XmlLikeCloner : ICloner
    {
        /// <summary>
        /// Keyed by exact runtime type. Under contention GetOrAdd may run the selector more than
        /// once, but only one result is stored.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ICloner> _cloners = new ConcurrentDictionary<Type, ICloner>();
        private readonly PrimitiveCloner _primitiveCloner;
        private readonly CloneableCloner _cloneableCloner;
        private readonly ClonerFactory _clonerFactory;

        public XmlLikeCloner()
        {
            var dynamicMethodProvider = new DynamicMethodProvider();
            _clonerFactory = new ClonerFactory(this, dynamicMethodProvider, new MemberCopierFactory(this, dynamicMethodProvider));
            _primitiveCloner = new PrimitiveCloner();
            _cloneableCloner = new CloneableCloner();
        }

        public object Clone(object source)
        {
            if (source == null)
            {
                return null;
            }

            Type sourceType = source.GetType();
            return _cloners.GetOrAdd(sourceType, Cloner).Clone(source);
        }

        private ICloner Cloner(Type type)
        {
            // IsValueType already covers primitives, so every struct is returned as the same boxed
            // object without any copying.
            if (type.IsPrimitive || type.IsValueType)
            {
                return _primitiveCloner;
            }

            if (typeof(Resource).IsAssignableFrom(type))
            {
                return _clonerFactory.CreateResourceCloner(type);
            }

            if (typeof(ResourceProperties).IsAssignableFrom(type))
            {
                return _clonerFactory.CreateResourcePropertiesCloner(type);
            }

            // Dictionaries are matched before the IEnumerable branch, which they would also
            // satisfy.
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                return _clonerFactory.CreateDictionaryCloner(type);
            }

            if (type.IsArray)
            {
                return _clonerFactory.CreateArrayCloner(type);
            }

            // Requires a public method named Add. If there are several Add overloads, GetMethod
            // throws AmbiguousMatchException.
            if (typeof(IEnumerable).IsAssignableFrom(type) && type.GetMethod("Add") != null)
            {
                return _clonerFactory.CreateEnumerableCloner(type);
            }

            if (typeof(ICloneable).IsAssignableFrom(type))
            {
                return _cloneableCloner;
            }

            if (IsGeneric(type, typeof(SerializableUnknownType<>)) || IsGeneric(type, typeof(SerializableUnknownTypeOptional<>)))
            {
                return _clonerFactory.CreateSerializableUnknownTypeCloner(type);
            }

            if (IsGeneric(type, typeof(SerializableResourceProperty<>)))
            {
                return _clonerFactory.CreateSerializableResourcePropertyCloner(type);
            }

            return _clonerFactory.CreateXmlLikePropertyCloner(type);
        }

        private static bool IsGeneric(Type givenType, Type openGenericType)
        {
            // Matches only closed constructions of the given open generic, not types derived from
            // them.
            return givenType.IsGenericType && givenType.GetGenericTypeDefinition() == openGenericType;
        }
    }
}
