/*
 * Resolves a property path string such as "Items[2].Name" on TData into an accessor, using
 * reflection tables built once per closed generic type. GetProperty splits the path at the first
 * dot outside brackets, peels an indexer off the leading segment, and then looks that segment up.
 * Any remaining sub-path is resolved recursively by a new accessor for the value's runtime or
 * declared type. Bad paths throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pelvazo.Web.Core.Resources {
	internal class ResourcePropertyAccessor<TData> : IResourcePropertyAccessor {
		/// <summary>
		/// Keyed by property name; ToDictionary throws on a duplicate name, which would fail the
		/// type's static initialization.
		/// </summary>
		private static readonly Dictionary<string, ResourceProperty> Properties = DiscoverResourceProperties();
		/// <summary>
		/// Must stay below Properties: static initializers run in textual order, and
		/// DiscoverAccessors reads Properties, which would still be null if this ran first.
		/// </summary>
		private static readonly Dictionary<string, ResourceProperty> Accessors = DiscoverAccessors();
		private static readonly Type ClassType = typeof(ResourcePropertyAccessor<>);
		/// <summary>
		/// Member name from TData's DefaultMemberAttribute, used when a path segment is a bare
		/// "[...]"; it is null when the attribute is absent.
		/// </summary>
		private static readonly string DefaultIndexer = FindDefaultIndexer();

		private static Dictionary<string, ResourceProperty> DiscoverAccessors() =>
			Properties.Where(kv => kv.Value.CanRead).ToDictionary(kv => kv.Key, kv => kv.Value);

		private static string FindDefaultIndexer() =>
			typeof(TData).GetCustomAttributes(typeof(DefaultMemberAttribute), true)
				.Select(a => ((DefaultMemberAttribute)a).MemberName).SingleOrDefault();

		private static Dictionary<string, ResourceProperty> DiscoverResourceProperties() =>
			ReflectionHelper.GetPublicProperties(typeof(TData)).Select(pi => new ResourceProperty(pi)).ToDictionary(p => p.Name);

		public IResourceProperty GetProperty(string name, object model) {
			var metadata = new ResourcePropertyMetadata { CurrentPropertyName = name };
			// Order matters: DetectDot first moves everything after the first outer dot into
			// SubPropertiesPath, so DetectIndexer sees only the leading segment.
			DetectDot(metadata);
			DetectIndexer(metadata);
			return FindPropertyAccessor(metadata, model);
		}

		private void DetectDot(ResourcePropertyMetadata metadata) {
			var name = metadata.CurrentPropertyName;
			var firstDot = GetFirstDotOutsideIndexer(name);
			if (firstDot == 0) {
				throw new InvalidOperationException("Name can not start with '.'");
			}

			var hasDots = firstDot != -1;
			metadata.CurrentPropertyName = hasDots ? name.Substring(0, firstDot) : name;
			metadata.SubPropertiesPath = hasDots ? name.Substring(firstDot + 1) : null;
		}

		/// <summary>
		/// Example "X[a.b].c": the first dot (3) lies inside the brackets at 1 and 5, so the search
		/// restarts on ".c", finds 0 there, and returns 0 + 5 + 1 = 6.
		/// </summary>
		private int GetFirstDotOutsideIndexer(string name) {
			var firstDot = name.IndexOf('.');
			if (firstDot > 0) {
				var indexerOpen = name.IndexOf('[');
				var indexerClose = name.IndexOf(']', indexerOpen + 1);
				while (indexerClose < firstDot && indexerClose > -1 && indexerOpen > -1) {
					indexerOpen = name.IndexOf('[', indexerClose + 1);
					indexerClose = name.IndexOf(']', indexerOpen + 1);
				}

				if (indexerOpen > -1 && indexerClose > -1 && firstDot > indexerOpen && firstDot < indexerClose) {
					var x = GetFirstDotOutsideIndexer(name.Substring(indexerClose + 1));
					firstDot = x == -1 ? -1 : x + indexerClose + 1;
				}
			}

			return firstDot;
		}

		private void DetectIndexer(ResourcePropertyMetadata metadata) {
			var name = metadata.CurrentPropertyName;
			var hasBracket = name.IndexOf('[') != -1;
			if (hasBracket && !name.EndsWith("]", StringComparison.Ordinal)) {
				throw new InvalidOperationException("Bad or not supported indexer");
			}

			if (!hasBracket) {
				return;
			}

			// With chained indexers such as "A[1][2]", the part after the first ']' ("[2]") is
			// pushed onto the front of the sub-path, and the name becomes "A[1]".
			var closeBracketIndex = name.IndexOf(']');
			if (closeBracketIndex < name.Length - 1) {
				var lastPath = name.Substring(closeBracketIndex + 1);
				metadata.SubPropertiesPath = string.IsNullOrEmpty(metadata.SubPropertiesPath) ? lastPath : lastPath + "." + metadata.SubPropertiesPath;
				metadata.CurrentPropertyName = name.Substring(0, closeBracketIndex + 1);
			}

			DetectIndexerType(metadata);
		}

		private void DetectIndexerType(ResourcePropertyMetadata metadata) {
			var name = metadata.CurrentPropertyName;
			var indexerOpenIndex = name.IndexOf('[');
			var key = name.Substring(0, indexerOpenIndex);
			var indexerString = name.Substring(indexerOpenIndex);
			var indexes = indexerString.Trim('[', ']').Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			// A bare "[k]" uses the type's default indexer name as the property.
			if (string.IsNullOrEmpty(key)) {
				key = GetDefaultIndexer();
			}

			var property = FindResourceProperty(key);
			// Indexers and arrays keep the comma-split indexes, built into Index from
			// IndexParamTypes. Other properties defer the bracket text to the sub-path: "Map[k]"
			// becomes "Map" with sub-path "[k]", which is resolved on Map's value.
			if (property.IsIndexOrArray) {
				metadata.CurrentPropertyName = key;
				metadata.Index = ReflectionHelper.IndexStringToArray(indexes, property.IndexParamTypes);
				metadata.IsIndex = true;
			} else {
				metadata.CurrentPropertyName = key;
				metadata.SubPropertiesPath =
					string.IsNullOrEmpty(metadata.SubPropertiesPath) ? indexerString : indexerString + "." + metadata.SubPropertiesPath;
			}
		}

		/// <summary>
		/// For a sub-path, the nested accessor is built on the runtime type of the current value
		/// when a model is given, so members of derived types resolve. Without a model, or when the
		/// value is null, it falls back to the declared property type, or element type when indexed.
		/// </summary>
		private IResourceProperty FindPropertyAccessor(ResourcePropertyMetadata metadata, object model) {
			IResourceProperty propertyAccessor = null;
			if (!string.IsNullOrEmpty(metadata.SubPropertiesPath)) {
				// A sub-path needs the current value, so only readable properties qualify here.
				var property = FindAccessor(metadata.CurrentPropertyName);

				object rootValue = null;
				if (model != null) {
					rootValue = metadata.IsIndex ? property.GetObject(model, metadata.Index) : property.GetObject(model);
				}

				var type = rootValue != null ? rootValue.GetType()
					: metadata.IsIndex && property.Type.IsArray ? property.Type.GetElementType() : property.Type;
				// Each nested type gets its own closed ResourcePropertyAccessor and therefore its
				// own static tables.
				var accessor = Activator.CreateInstance(ClassType.MakeGenericType(type));
				propertyAccessor = new AccessedResourceProperty(((IResourcePropertyAccessor)accessor).GetProperty(metadata.SubPropertiesPath, rootValue),
					property.Property);
			} else {
				propertyAccessor = FindResourceProperty(metadata.CurrentPropertyName);
			}

			if (metadata.IsIndex) {
				propertyAccessor = new IndexedResourceProperty(propertyAccessor, metadata.Index);
			}

			return propertyAccessor;
		}

		private string GetDefaultIndexer() {
			if (string.IsNullOrEmpty(DefaultIndexer)) {
				throw new InvalidOperationException($"Class does not have default indexer");
			}

			return DefaultIndexer;
		}

		private static ResourceProperty FindResourceProperty(string name) {
			if (!Properties.ContainsKey(name)) {
				throw new InvalidOperationException("Property does not exist: " + name);
			}

			return Properties[name];
		}

		private static ResourceProperty FindAccessor(string name) {
			if (!Accessors.ContainsKey(name)) {
				throw new InvalidOperationException("Property accessor does not exist: " + name);
			}

			return Accessors[name];
		}
	}

	/// <summary>
	/// Working state shared by the Detect steps: each step rewrites CurrentPropertyName and may
	/// prepend text to SubPropertiesPath.
	/// </summary>
	internal class ResourcePropertyMetadata {
		public string CurrentPropertyName;
		public string SubPropertiesPath;
		public bool IsIndex;
		public object[] Index;
	}
}
