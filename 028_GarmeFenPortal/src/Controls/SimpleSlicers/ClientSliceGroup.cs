using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Portal.ClientControls.Menus;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Slicers;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.SimpleSlicers
{
	/// <summary>
	/// Slice group client model
	/// </summary>
	[AllowLegacyDeserialization]
	public abstract class ClientSliceGroup
	{
		/// <summary>
		/// Always reports the runtime type's assembly-qualified name, so serialized data can name
		/// the concrete subclass. The setter ignores its input, so deserializing never changes this
		/// value.
		/// </summary>
		public string __type
		{
			get
			{
				return GetType().AssemblyQualifiedName;
			}
			set { }
		}

		public virtual string ClientType => GetType().Name;
		public string Caption { get; set; }
		public string Label { get; set; }
		public string Description { get; set; }

		/// <summary>
		/// A summary of the selected members in this slice group
		/// </summary>
		public string Summary { get; set; }

		/// <summary>
		/// A list of this slice group's dimensionality, by unique names
		/// </summary>
		public List<string> Dimensionality { get; set; }
		public ClientConnectionKey ConnectionKey { get; set; }

		/// <summary>
		/// ID of the <see cref="Slicer"/> resource that contains this slice group
		/// </summary>
		public Guid SlicerResourceId { get; set; }

		/// <summary>
		/// True if this slice group is not being used in populating the query, which can happen
		/// when higher precedence filters cover the same dimensionality
		/// </summary>
		public bool IsOverridden { get; set; }

		/// <summary>
		/// Builds the client model for the matching group type, then marks it overridden when
		/// another filter takes precedence. A group type with no case below yields null, and
		/// setting IsOverridden on it then throws.
		/// </summary>
		public static ClientSliceGroup CreateClientSliceGroup(SliceGroup sliceGroup, Slicer slicer, SlicerQuery query, ICubeConnectionInfo connection)
		{
			var clientSliceGroup = CreateClientSliceGroup(slicer, sliceGroup, query, connection);
			clientSliceGroup.IsOverridden = SliceGroupIsOverridden(sliceGroup, slicer, connection);
			return clientSliceGroup;
		}

		private static bool SliceGroupIsOverridden(SliceGroup sliceGroup, Slicer slicer, ICubeConnectionInfo connection)
		{
			// Collects filters from every provider for this connection's catalog whose
			// dimensionality overlaps this group's.
			var filtersInCatalog = slicer.FilterProviders.SelectMany(fp => fp.FilterComponentsForCatalog(connection.DatabaseName))
				.Where(f => sliceGroup.Dimensionality.IntersectsWith(new Dimensionality(f.Dimensionality)));
			var sliceGroupFilter = new SliceGroupFilter(slicer, sliceGroup, connection);

			// Groups without dimensionality are never overridden. Single() throws unless there is
			// exactly one dimensionality name. The group counts as overridden when precedence
			// picks any filter other than its own.
			return sliceGroup.DimensionalityUniqueNames.Any()
				&& FilterComponentPrecedence.FilterWithPrecedence(filtersInCatalog.Append(sliceGroupFilter).ToList(), sliceGroup.DimensionalityUniqueNames.Single()) != sliceGroupFilter;
		}

		private static ClientSliceGroup CreateClientSliceGroup(Slicer slicer, SliceGroup sliceGroup, SlicerQuery query, ICubeConnectionInfo connection)
		{
			var cubeDef = CubeDefinitionFactory.GetCubeDef(connection);
			var captionGenerator = new SliceCaptionGenerator(slicer, cubeDef, connection, query);

			ClientSliceGroup clientSliceGroup;

			// Order matters because the first matching case wins. If any listed group type derives
			// from a later one, moving its case below the base case would send it to the base
			// type's client model.
			switch (sliceGroup)
			{
				case TimeContextSliceGroup tcsg:
					clientSliceGroup = new TimeContextClientSliceGroup(tcsg, slicer.Id, query, cubeDef, captionGenerator);
					break;
				case DropDownTreeSliceGroup ddtsg:
					clientSliceGroup = new DropDownTreeClientSliceGroup(ddtsg, slicer.Id, query, cubeDef, captionGenerator);
					break;
				case DateRangeSliceGroup drsg:
					clientSliceGroup = new DateRangeClientSliceGroup(drsg, slicer.Id, query, cubeDef, captionGenerator);
					break;
				case CheckBoxDropDownTreeSliceGroup chkddtsg:
					clientSliceGroup = new CheckBoxDropDownTreeClientSliceGroup(chkddtsg, slicer.Id, query, cubeDef, captionGenerator);
					break;
				case CheckBoxSliceGroup chksg:
					clientSliceGroup = new CheckBoxClientSliceGroup(chksg, slicer.Id, query, cubeDef, captionGenerator);
					break;
				default:
					clientSliceGroup = null;
					break;
			}

			return clientSliceGroup;
		}

		/// <summary>
		/// Separates member unique names inside a tuple key. It contains "]" and "[" so that it
		/// falls between the bracketed names.
		/// </summary>
		public static readonly string MemberSeparator = @"]|[";

		protected static IEnumerable<PelvazoOptionItem> SliceLimitExceededItem(SliceGroup group)
		{
			// Yields nothing when the limit is not exceeded, so concatenating this result onto a
			// slice list adds nothing.
			if (group.SliceLimitExceeded)
			{
				// The item is disabled and has no Value, so it only shows a message and carries no
				// member key.
				yield return new PelvazoOptionItem
				{
					Name = typeof(PelvazoOptionItem),
					IdSuffix = "limit",
					Enabled = false,
					Text = SimpleSlicerText.Label_SliceLimitExceeded,
					Size = OptionItemSize.VerySmall
				};
			}
		}

		protected ClientSliceGroup()
		{
		}

		protected ClientSliceGroup(SliceGroup group, Guid slicerResourceId)
		{
			// The dimensionality and connection names are copied into plain client-side objects
			// that the browser can receive.
			Dimensionality = group.DimensionalityUniqueNames.ToList();
			ConnectionKey = new ClientConnectionKey
			{
				DatabaseName = group.ConnectionKey.DatabaseName,
				CubeName = group.ConnectionKey.CubeName
			};
			SlicerResourceId = slicerResourceId;
		}

		/// <summary>
		/// Populates this client slice group with data from the server-side <see cref="SliceGroup"/> and <see cref="SlicerQuery"/>
		/// </summary>
		public abstract void Populate(SliceGroup group, SlicerQuery query, ICubeDefinition cubeDef);

		/// <summary>
		/// Updates the selections of a server-side slice group, based on the client slice group
		/// </summary>
		public abstract void UpdateGroupSelections(SliceGroup group, ICubeDefinition cubeDef, MdxQuery query);
	}

	public class ClientConnectionKey
	{
		public string DatabaseName { get; set; }
		public string CubeName { get; set; }
	}
}
