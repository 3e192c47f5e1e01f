/*
 * Shape file mappings are kept in a collection keyed by the referenced resource's Id. Each mapping
 * wraps a reference to a shape file resource and reads its key property and key values from that
 * resource only when it exists. Equality and hashing combine the reference, key property, location
 * property and auto-map flag.
 */
#region using statements

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

using GarmeFen.Core.Resources;

#endregion

namespace GarmeFen.Resources.Shapes
{
	[Serializable]
	public class ShapeFileMappingCollection : KeyedCollection<Guid, ShapeFileMapping>
	{
		/// <summary>
		/// Resource must be set before an item is added, since the key is read from it at
		/// insertion.
		/// </summary>
		protected override Guid GetKeyForItem(ShapeFileMapping item)
		{
			return item.ResourceId;
		}
	}

	[Serializable]
	public class ShapeFileMapping : IShapeFileMapping
	{
		public ResourceReference<ShapeFile> Resource { get; set; }

		public static readonly string MemberNameValue = "8EA7651D-1783-4AE1-BC80-60A4CE40C36E";

		public ShapeFileMapping()
		{
		}

		public string KeyProperty
		{
			get
			{
				// A missing resource yields null instead of a read of it.
				if (!Resource.ResourceExists) { return null; }
				return Resource.ResourceForRead.KeyProperty;
			}
		}

		public string LocationProperty { get; set; } = MemberNameValue;

		public bool IsAutoMapped { get; set; } = true;

		protected bool Equals(ShapeFileMapping other)
		{
			return Resource == other.Resource &&
			       KeyProperty == other.KeyProperty &&
			       LocationProperty == other.LocationProperty &&
			       IsAutoMapped == other.IsAutoMapped;
		}

		public override bool Equals(object obj)
		{
			if (obj == null) { return false; }
			if (ReferenceEquals(this, obj)) { return true; }
			if (obj.GetType() != GetType()) { return false; }
			return Equals((ShapeFileMapping)obj);
		}

		public override int GetHashCode()
		{
			// Null members hash as boxed 0, and each step multiplies by 397 before the XOR.
			return
				(((Resource != null ? Resource.GetHashCode() : 0) * 397
				  ^ (KeyProperty ?? (object)0).GetHashCode()) * 397
				 ^ (LocationProperty ?? (object)0).GetHashCode()) * 397
				^ IsAutoMapped.GetHashCode();
		}

		[XmlIgnore]
		public Guid ResourceId => Resource.Id;

		[XmlIgnore]
		public HashSet<string> KeyPropertyValues => Resource.ResourceExists ? Resource.ResourceForRead.KeyPropertyValues : new HashSet<string>();

		public override string ToString()
		{
			return Resource.Name.Value;
		}
	}
}
