/*
 * Wraps one reflected property and converts its values to and from strings using a culture. Its
 * type, name and index shape are captured once at construction. Array-typed properties are handled
 * element by element: the whole array is fetched and then indexed with long coordinates. Other
 * properties are read and written directly through reflection, with any indexer arguments passed
 * through.
 */
using GarmeFen.Core.Cultures;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Pelvazo.Web.Core.Resources
{
	class ResourceProperty : IResourceProperty
	{
		private readonly PropertyInfo _member;
		private readonly Type _type;
		private readonly string _name;
		private readonly bool _isIndex;
		private readonly Type[] _indexParamTypes;
		private readonly bool _isArray;
		private readonly Type _arrayType;
		private readonly bool _canRead;

		public ResourceProperty(PropertyInfo info)
		{
			if (info == null)
			{
				// Fails early with a clear message when the lookup yielded no property.
				throw new InvalidOperationException("Property is not found");
			}

			_member = info;
			_type = info.PropertyType;
			_canRead = info.CanRead;
			_name = info.Name;
			_isIndex = info.GetIndexParameters().Any();
			if (_isIndex)
			{
				_indexParamTypes = info.GetIndexParameters().Select(p => p.ParameterType).ToArray();
			}
			_isArray = info.PropertyType.IsArray;
			if (_isArray)
			{
				_arrayType = info.PropertyType.GetElementType();
				// Array access needs one long per dimension, e.g. int[,] gives [long, long]; this
				// overrides any indexer parameter types.
				_indexParamTypes = new object[info.PropertyType.GetArrayRank()].Select(s => typeof(long)).ToArray();
			}
		}

		public Type Type
		{
			get { return _type; }
		}

		public bool IsIndexOrArray
		{
			get { return _isIndex || _isArray; }
		}

		public Type[] IndexParamTypes
		{
			get
			{
				// Null signals that the property takes no index.
				if (!IsIndexOrArray)
				{
					return null;
				}
				return _indexParamTypes;
			}
		}

		public string Name
		{
			get { return _name; }
		}

		public bool CanRead => _canRead;

		public PropertyInfo Property
		{
			get { return _member; }
		}

		/// <summary>
		/// The overloads without a culture use the current formatting culture.
		/// </summary>
		public string Get(object resource, object[] index = null) => Get(resource, CurrentCultures.Formatting, index);

		/// <summary>
		/// For arrays the given index addresses an element, not the property getter.
		/// </summary>
		public object GetObject(object resource, object[] index = null) => _isArray ? ((Array)_member.GetValue(resource, null)).GetValue(ToArrayIndex(index)) : _member.GetValue(resource, index);

		public void Set(object resource, string value, object[] index = null) => Set(resource, value, CurrentCultures.Formatting, index);

		public string Get(object resource, CultureInfo culture, object[] index = null)
		{
			if (_isArray)
			{
				// Array elements are formatted with Convert.ChangeType, while other values go
				// through ConvertToString with the declared type.
				return (string)Convert.ChangeType(((Array)_member.GetValue(resource, null)).GetValue(ToArrayIndex(index)), typeof(string), culture);
			}
			return _member.GetValue(resource, index).ConvertToString(_type, culture);
		}

		public void Set(object resource, string value, CultureInfo culture, object[] index = null)
		{
			if (_isArray)
			{
				((Array)_member.GetValue(resource, null)).SetValue(value.ConvertFromString(_arrayType, culture), ToArrayIndex(index));				
				return;
			}
			_member.SetValue(resource, value.ConvertFromString(_type, culture), index);
		}

		/// <summary>
		/// Each entry is unboxed to long, so it must be a boxed long; a boxed int throws
		/// InvalidCastException.
		/// </summary>
		private static long[] ToArrayIndex(object[] index) => index.Select(s => (long)s).ToArray();
	}
}
