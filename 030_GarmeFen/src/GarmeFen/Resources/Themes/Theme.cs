/*
 * A theme resource that keeps its components as string values in a dictionary keyed by strings
 * that ThemeComponents.Helper.EnumKeyToStringKey derives from enum keys. Callers read, set, remove
 * and hash those values through enum keys. StackOnto layers one theme's non-empty values over
 * another's. Components and ApplicableResourceTypes expose the backing fields so XML serialization
 * can read and write them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Resources.Themes
{
	[Serializable]
	[ResourceTypeInfo(typeof(ThemeTypeInfo))]
	public class Theme : Resource, IThemeable, ITheme
	{
		/// <summary>
		/// These tokens wrap a component key into a reference such as "[key]". ThemeManager
		/// rebuilds adjustable references with them.
		/// </summary>
		public const string ComponentReferenceStartToken = "["; 
		public const string ComponentReferenceEndToken = "]"; 
		public const string ColorPaletteThemeResourceTypeName = "Color";
		public const string ThemeTypeName = "Theme";

		public static readonly ITheme Empty = new EmptyTheme();

		private List<string> _applicableResourceTypes = new List<string>();
		private SerializableDictionary<string, string> _components = new SerializableDictionary<string, string>();

		public Theme()
		{
		}

		/// <summary>
		/// Setting true appends "Analysis" to ApplicableResourceTypes, and setting false changes
		/// nothing. Each true assignment appends again, because a List keeps duplicates.
		/// </summary>
		[Obsolete("this is here for old resources that used IsResourceTheme instead of ApplicableResourceTypes")]
		public bool IsResourceTheme
		{
			set
			{
				if (value)
				{
					ApplicableResourceTypes.Add("Analysis");
				}
			}
		}

		public List<string> ApplicableResourceTypes
		{
			get { return _applicableResourceTypes; }
			[ForXmlSerializationOnly]
			set { _applicableResourceTypes = value; }
		}

		public bool IsEmpty => ((IEnumerable)_components).None();

		/// <summary>
		/// Concatenates key and value in dictionary enumeration order with no separator, so
		/// {"A":"1","B":"2"} gives "A1B2".
		/// </summary>
		public string Hash() => _components.Select(component => component.Key + component.Value).Join(string.Empty);

		public bool ContainsComponent(Enum key) => _components.ContainsKey(ThemeComponents.Helper.EnumKeyToStringKey(key));

		public SerializableDictionary<string, string> Components
		{
			[ForXmlSerializationOnly]
			get { return _components; }
			[ForXmlSerializationOnly]
			set { _components = value; }
		}

		[XmlIgnore]
		public string this[Enum key]
		{
			get { return _components[ThemeComponents.Helper.EnumKeyToStringKey(key)]; }
			set { _components[ThemeComponents.Helper.EnumKeyToStringKey(key)] = value; }
		}

		/// <summary>
		/// Writes every non-empty value of this theme into baseTheme, replacing what it held, and
		/// returns baseTheme itself rather than a new theme. Example: this {A:"red", B:""} onto
		/// base {A:"blue", B:"x"} leaves base {A:"red", B:"x"}.
		/// </summary>
		public Theme StackOnto(Theme baseTheme)
		{
			foreach (string componentKey in _components.Keys)
			{
				if (_components[componentKey].IsNotEmpty())
				{
					baseTheme._components[componentKey] = _components[componentKey];
				}
			}

			return baseTheme;
		}

		public void Clear()
		{
			_components.Clear();
		}

		public string GetComponent(Enum key) => _components.Get(ThemeComponents.Helper.EnumKeyToStringKey(key));

		public void RemoveComponent(Enum key)
		{
			_components.Remove(ThemeComponents.Helper.EnumKeyToStringKey(key));
		}

		/// <summary>
		/// The getter returns this same instance. The setter replaces this theme's components field
		/// with the given theme's components field.
		/// </summary>
		[XmlIgnore]
		public Theme LocalTheme
		{
			get { return this; }
			set { _components = value._components; }
		}
	}
}
