using System;
using System.Data.Linq;
using System.Xml.Linq;
using Pelvazo.Caching;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Persistence
{
	/// <summary>
	/// Extension methods for the IPersistedObject
	/// </summary>
	public static class PersistedObjectCacheHelper
	{

		/// <summary>
		/// CachedDeserialize returns a deserialized portion of xmlPersistence, the id is the XML representation of the resource or recipe resource id 
		/// please pass the version from the database table on retrievals.  Id can be left empty for non resource or recipe entities such as security profiles etc as id will
		/// be looked up in the xml.Please see the method GetIdFromXml
		/// </summary>
		public static T CachedDeserialize<T>(this XElement xml, Guid id, Binary version)where T:IPersistedObject
		{
		    // Null or empty XML yields default(T), which is null for reference types. Nothing is
		    // looked up or cached.
		    if (xml == null || xml.IsEmpty)
		    {
			    return default(T);
		    }
			 
		    // Guid.Empty means the caller wants the id read from the XML. The read can still give
		    // Guid.Empty if the XML holds no id.
		    if (id == Guid.Empty)
		    {
				// Throws FormatException if an id attribute or element in the XML is not a valid
				// Guid.
				id = xml.GetIdFromXml();
		    }
            
			// With no version, a random Guid goes into the key, so the lookup always misses and no
			// later call can find the same entry. Example: version null gives the key
			// "Deserialized_{type}_{id}_{new guid}".
			var cacheKey = id.GetDeserializedCacheKey<T>(version != null ? version.ToString() : Guid.NewGuid().ToString());
			// The cast throws for a non-null cached entry that is not T. A missing entry gives
			// null.
			var resource = (T)CacheProvider.Shared[cacheKey];

            if (resource != null) 
            {
				// Only reached on a hit, which needs a non-null version key, so version is not
				// null here. The cached object is shared, so this write is seen by every holder of
				// it.
				resource.DatabaseRowVersion = version.ToString();
				return resource; 
			}

			// Resources are built by LoadResource; every other type goes through the XML
			// serializer.
			var type = typeof(T);

			if (type == typeof(Resources.Resource))
			{
				// The double cast through object is needed because T and Resource are not known to
				// be related at compile time.
				resource = (T)(object)Resources.Resource.LoadResource(xml);

				// With no id, there is no stable key to cache under, so the object is built every
				// time.
				if (id != Guid.Empty)
				{					
					// Resources are cached with the Resource dependency; other types use the
					// Database dependency.
					CacheProvider.Shared.Insert(cacheKey, resource, CacheDependencies.Resource);
				}
			}
			else
			{
				// Deserializes from a reader over the element itself, so the element's root must
				// match what the serializer for T expects.
				resource = (T) new StringXmlSerializer(type).Deserialize(xml.CreateReader());
				// Same rule as for resources: only objects with an id are cached.
				if (id != Guid.Empty)
				{
					// Cached with the Database dependency.
					CacheProvider.Shared.Insert(cacheKey, resource, CacheDependencies.Database);
				}
			}
		   
		    // Set after caching, so the cached object carries this version. A null version leaves
		    // null here.
		    resource.DatabaseRowVersion = version != null ? version.ToString() : null;

			return resource;
		}

		/// <summary>
		/// Tries in order: an Id attribute on the root, then the Id attribute of a Properties
		/// child, then an Id child element. Properties and Id are looked up in the root's default
		/// namespace.
		/// </summary>
		static Guid GetIdFromXml(this XElement xml)
		{
            // Returns Guid.Empty rather than throwing for null or empty XML.
            if(xml == null)
				return Guid.Empty;

			if(xml.IsEmpty)
                return Guid.Empty;

			// Matches only an unqualified attribute named exactly "Id"; the lookup is
			// case-sensitive.
			var idAttribute = xml.Attribute("Id");
		    if (idAttribute != null)
		    {
		        // Throws FormatException if the value is not a valid Guid.
		        return new Guid(idAttribute.Value);
		    }

		    // The child elements are matched in the root's default namespace, so documents with a
		    // namespace still resolve.
		    var ns = xml.GetDefaultNamespace();
		    // A Properties child element in that namespace is checked first.
		    var propElement = xml.Element(ns + "Properties");

		    // If Properties exists, it must carry an Id attribute; otherwise .Value throws
		    // NullReferenceException.
		    if(propElement != null)
		    {
				// Properties takes priority over an Id child element.
				return new Guid(propElement.Attribute("Id").Value);
			}

			// Last fallback: an Id child element in the same namespace.
			var idEle = xml.Element(ns + "Id");
		    if (idEle != null)
		    {
		        // Throws FormatException if the element text is not a valid Guid.
		        return new Guid(idEle.Value);
		    }

		    // No id was found anywhere; the caller then skips caching.
		    return Guid.Empty;
		}

		/// <summary>
		/// The key is built from the assembly-qualified type name, the id and the version, so
		/// objects of different types that share an id get separate entries.
		/// </summary>
		static string GetDeserializedCacheKey<T>(this Guid id, string version)
		{
			// fixes the collision problem with resource id and recipe id of the same guid
			return string.Format("Deserialized_{0}_{1}_{2}", typeof(T).AssemblyQualifiedName, id, version);
		}

		/// <summary>
		/// The version must be the same string that was used when the entry was cached. A
		/// version-less entry used a random key and cannot be removed this way.
		/// </summary>
		public static void InvalidateDeserializedCache<T>(this Guid id, string version)
		{
			// Removes only the entry for this type, id and version; other versions stay cached.
			CacheProvider.Shared.Remove(id.GetDeserializedCacheKey<T>(version));
		}
	}   
}
