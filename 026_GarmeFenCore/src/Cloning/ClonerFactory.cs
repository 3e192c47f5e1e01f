/*
 * Builds reflection-based deep cloners that copy an object as XML serialization would see it.
 * DynamicMethodProvider finds and caches a type's public writable members and reads or writes
 * them. MemberCopierFactory turns those members into copiers that pass every value back through
 * the shared ICloner, so nested objects are cloned by whichever cloner applies to them.
 * ClonerFactory wraps each strategy — members, dictionary, array, Add-based collection, or one
 * property — in a FuncCloner that handles null once for all of them.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace GarmeFen.Core.Cloning
{
    /// <summary>
    /// Reads and writes properties and fields by reflection, keeping what it found per type.
    /// </summary>
    public class DynamicMethodProvider
    {
        /// <summary>
        /// Each type's member list is built once. GetOrAdd may run the factory twice under
        /// concurrent calls, but only one array is kept.
        /// </summary>
        private readonly ConcurrentDictionary<Type, MemberInfo[]> _members = new ConcurrentDictionary<Type, MemberInfo[]>();

        /// <summary>
        /// The members XML serialization would write: public read/write properties and public
        /// fields, not marked [XmlIgnore].
        /// </summary>
        public MemberInfo[] XmlMembers(Type type) => _members.GetOrAdd(type, t =>
            t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null)
                .Cast<MemberInfo>()
                .Concat(t.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly))
                .Where(m => !m.IsDefined(typeof(XmlIgnoreAttribute), true))
                .ToArray());

        /// <summary>
        /// The member must be a PropertyInfo or a FieldInfo; anything else fails the cast.
        /// </summary>
        public object Get(MemberInfo member, object source) =>
            member is PropertyInfo p ? p.GetValue(source) : ((FieldInfo)member).GetValue(source);

        public void Set(MemberInfo member, object destination, object value)
        {
            if (member is PropertyInfo p) p.SetValue(destination, value);
            else ((FieldInfo)member).SetValue(destination, value);
        }
    }

    /// <summary>
    /// Builds the copier of a type's XML members: each value is cloned with the cloner and set on
    /// the destination.
    /// </summary>
    public class MemberCopierFactory
    {
        private readonly ICloner _cloner;
        private readonly DynamicMethodProvider _methods;

        public MemberCopierFactory(ICloner cloner, DynamicMethodProvider methods)
        {
            _cloner = cloner;
            _methods = methods;
        }

        /// <summary>
        /// The member list is read once, here, so the copier keeps the members the type had when it
        /// was built.
        /// </summary>
        public IMemberCopier Create(Type type) =>
            new CompositeMemberCopier(_methods.XmlMembers(type).Select(m => (IMemberCopier)new MemberCopier(m, _cloner, _methods)));

        private sealed class MemberCopier : IMemberCopier
        {
            private readonly MemberInfo _member;
            private readonly ICloner _cloner;
            private readonly DynamicMethodProvider _methods;

            public MemberCopier(MemberInfo member, ICloner cloner, DynamicMethodProvider methods)
            {
                _member = member;
                _cloner = cloner;
                _methods = methods;
            }

            /// <summary>
            /// The value goes through the shared cloner before it is set, so a nested object is
            /// cloned by its own cloner instead of assigned as it stands.
            /// </summary>
            public void Copy(object source, object destination) =>
                _methods.Set(_member, destination, _cloner.Clone(_methods.Get(_member, source)));
        }
    }

    /// <summary>
    /// Makes the cloner of each kind of type XmlLikeCloner tells apart: a new instance with what
    /// XML serialization would carry, cloned member by member (or item by item).
    /// </summary>
    public class ClonerFactory
    {
        private readonly ICloner _cloner;
        private readonly DynamicMethodProvider _methods;
        private readonly MemberCopierFactory _memberCopierFactory;

        public ClonerFactory(ICloner cloner, DynamicMethodProvider methods, MemberCopierFactory memberCopierFactory)
        {
            _cloner = cloner;
            _methods = methods;
            _memberCopierFactory = memberCopierFactory;
        }

        /// <summary>
        /// Resources and resource properties both use the same member-wise cloner.
        /// </summary>
        public ICloner CreateResourceCloner(Type type) => CreateXmlLikePropertyCloner(type);

        public ICloner CreateResourcePropertiesCloner(Type type) => CreateXmlLikePropertyCloner(type);

        public ICloner CreateXmlLikePropertyCloner(Type type)
        {
            // The copier is built once per cloner and reused on every Clone call.
            var copier = _memberCopierFactory.Create(type);
            return new FuncCloner(source =>
            {
                // Passing true allows a non-public parameterless constructor; a type with none
                // throws MissingMethodException here.
                var clone = Activator.CreateInstance(type, true);
                copier.Copy(source, clone);
                return clone;
            });
        }

        public ICloner CreateDictionaryCloner(Type type) => new FuncCloner(source =>
        {
            var clone = (IDictionary)Activator.CreateInstance(type, true);
            foreach (DictionaryEntry entry in (IDictionary)source)
            {
                // Keys are cloned as well as values. Two keys that clone to equal keys overwrite
                // each other through the indexer, leaving one entry.
                clone[_cloner.Clone(entry.Key)] = _cloner.Clone(entry.Value);
            }
            return clone;
        });

        public ICloner CreateArrayCloner(Type type) => new FuncCloner(source =>
        {
            var array = (Array)source;
            // The copy has the same element type and length. GetValue and SetValue with one index
            // work only on one-dimensional arrays.
            var clone = Array.CreateInstance(type.GetElementType()!, array.Length);
            for (var i = 0; i < array.Length; i++)
            {
                clone.SetValue(_cloner.Clone(array.GetValue(i)), i);
            }
            return clone;
        });

        public ICloner CreateEnumerableCloner(Type type)
        {
            // Add is looked up once by name; GetMethod throws AmbiguousMatchException when the
            // type has several public Add overloads.
            var add = type.GetMethod("Add")!;
            return new FuncCloner(source =>
            {
                var clone = Activator.CreateInstance(type, true);
                foreach (var item in (IEnumerable)source)
                {
                    add.Invoke(clone, new[] { _cloner.Clone(item) });
                }
                return clone;
            });
        }

        public ICloner CreateSerializableUnknownTypeCloner(Type type) => CreateOneValueCloner(type, "Value");

        public ICloner CreateSerializableResourcePropertyCloner(Type type) => CreateOneValueCloner(type, "Resource");

        /// <summary>
        /// Only the named property is copied; everything else on the clone keeps what its
        /// constructor set.
        /// </summary>
        private ICloner CreateOneValueCloner(Type type, string propertyName)
        {
            var property = type.GetProperty(propertyName)!;
            return new FuncCloner(source =>
            {
                var clone = Activator.CreateInstance(type, true);
                property.SetValue(clone, _cloner.Clone(property.GetValue(source)));
                return clone;
            });
        }

        private sealed class FuncCloner : ICloner
        {
            private readonly Func<object, object> _clone;

            public FuncCloner(Func<object, object> clone)
            {
                _clone = clone;
            }

            /// <summary>
            /// A null source gives null without calling the strategy, so no strategy has to handle
            /// null.
            /// </summary>
            public object Clone(object source) => source == null ? null : _clone(source);
        }
    }
}
