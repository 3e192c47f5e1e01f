/*
 * Represents a query set that refers to a named set resource through a resource reference instead
 * of holding its own members. The constructor copies the resource's dimensionality into the base
 * list when the resource is usable. When the core switch is enabled, the Dimensionality getter
 * reads the resource's list live instead, and a per-thread flag stops re-entrant reads on the same
 * thread. Caption, name and description fall back to or are copied from the resource, and the
 * reference is exposed for external-resource tracking.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Query.CubeModel;
using Pelvazo.Serialization;

namespace Pelvazo.Query.QueryParts
{
	[Serializable]
	[System.Diagnostics.DebuggerDisplay("Pelvazo Named Set: {" + nameof(Name) + "." + nameof(LocalizableString.Value) + "}")]
	[PreviousTypeName("Pelvazo.Olap.Query.PelvazoNamedSetInstance, GarmeFen.Resources")]
	public class PelvazoNamedSetInstance : BaseSet, IExternalQueryPartContainer
	{
		private ResourceReference<PelvazoNamedSet> _namedSetResource;

		/// <summary>
		/// Not serialized, so this is null after deserialization; the Dimensionality getter
		/// recreates it before use.
		/// </summary>
		[NonSerialized]
		private ThreadLocal<bool> _resolvingDimensionality = new ThreadLocal<bool>();

		public PelvazoNamedSetInstance()
		{
		}

		public PelvazoNamedSetInstance(ResourceReference<PelvazoNamedSet> namedSetResource)
		{
			_namedSetResource = namedSetResource;
			// if the namedset resource is not usable, don't attempt to copy the dimensionality, since if the namedset is re-linked in future, the dimensionality will update automatically.
			if (_namedSetResource.IsUsable)
			{
				// This copied snapshot is what the getter returns when the switch is off or the
				// resource is not usable.
				base.Dimensionality.AddRange(_namedSetResource.ResourceForRead.SetList.Dimensionality);
			}
		}

		/// <summary>
		/// Gets the ordered list of (normalized) dimension names that correspond to set. May be empty.
		/// </summary>
		public override List<string> Dimensionality
		{
			get
			{
				if (CoreSwitch.DerivedPelvazoNamedSetDimensionality.Enabled)
				{
					if (_namedSetResource?.IsUsable ?? false)
					{
						if (_resolvingDimensionality == null)
						{
							_resolvingDimensionality = new ThreadLocal<bool>();
						}
						// A nested read on the same thread during the resource lookup finds the
						// flag set and gets an empty list instead of recursing again.
						if (!_resolvingDimensionality.Value)
						{
							try
							{
								_resolvingDimensionality.Value = true;
								return _namedSetResource.ResourceForRead.SetList.Dimensionality;
							}
							finally
							{
								// Clearing the flag in finally keeps later reads on this thread
								// working even if the lookup throws.
								_resolvingDimensionality.Value = false;
							}
						}
						return new List<string>();
					}
				}
				return base.Dimensionality;
			}
		}

		public ResourceReference<PelvazoNamedSet> NamedSetResource
		{
			get
			{
				return _namedSetResource;
			}
			set
			{
				// Assigning null stores an empty reference, so the members below can dereference
				// the property without a null check.
				_namedSetResource = value ?? new ResourceReference<PelvazoNamedSet>();
			}
		}

		public override bool MissingResources
		{
			get
			{
				return !NamedSetResource.IsUsable;
			}
		}

		public override string Caption
		{
			get
			{
				return Name.IsNotEmpty() ? Name.Value : NamedSetResource.Name?.Value;
			}
		}

		public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			if (AssignedNameMatchesResourceName)
			{
				// Clearing the assigned name lets Caption fall back to the resource's own name.
				Name = null;
			}
		}

		private bool AssignedNameMatchesResourceName
		{
			get
			{
				return NamedSetResource.IsUsable && Name.IsSubsetOf(NamedSetResource.Name);
			}
		}

		public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
		{
			if (NamedSetResource.IsUsable)
			{
				Description = NamedSetResource.ResourceForRead.Description.Clone();
			}
		}

		public override T Accept<T>(IQueryPartVisitor<T> visitor)
		{
			return visitor.PelvazoNamedSet(this);
		}

		public IEnumerable<GarmeFen.Core.Resources.IResourceReference> ResourceReferences
		{
			get
			{
				yield return NamedSetResource;
			}
		}

		public string LocalizedResourceTypeName
		{
			get
			{
				return PelvazoNamedSet.NamedSetLocalizedTypeName;
			}
		}

		public GarmeFen.Core.Resources.IResourceReference ExternalResource
		{
			get
			{
				return NamedSetResource;
			}
		}

		/// <summary>
		/// gets the display folder of the underlying resource.
		/// this is a convenience property for binding purposes
		/// </summary>
		public string DisplayFolder
		{
			get
			{
				return NamedSetResource.ResourceForRead.DisplayFolder?.Value;
			}
		}
	}
}
