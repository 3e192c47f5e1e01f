using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls
{
	// PlaceholderHelper state object to be serialized/deserialized
	// in a StackControllerStatePocket.
	// Used to simplify serialization/deserialization code and logic.
	internal class PlaceholderHelperState
	{
		// Set/clear query
		private MdxQuery _query;
		/// <summary>
		/// Assigning a different query also clears DesignerQuery, so the cached copy never outlives
		/// the query it was built from.
		/// </summary>
		public MdxQuery Query
		{
			get { return _query; }
			set
			{
				// Reference comparison: assigning the same instance again keeps the cached
				// DesignerQuery.
				if (_query != value)
				{
					// Cached query becomes inconsistent
					// Clear so that it will be rebuilt when requested
					DesignerQuery = null;
				}
				_query = value;
			}
		}

		// Cached version of the query reconstructed from placeholders for saving during postbacks
		public MdxQuery DesignerQuery { get; set; }

		// DataConnectionInfo
		public ICubeConnectionInfo Connection { get; set; }

		public string StackControllerStatePocketKey { get; set; }

		// GUID of the TabMenu tab that contains the controls being "helped"
		public Guid? DesignerTabGuid { get; set; }

		public Guid DesignerPlaceholderGuid { get; set; }

		public bool RebuildOptionItemsOnChange { get; set; }

		/// <summary>
		/// The list instance is fixed; callers change its contents instead of replacing it.
		/// </summary>
		public IList<TypedQueryPlaceholder> QueryPlaceholders { get; } = new List<TypedQueryPlaceholder>();

		public IDictionary<Guid, int> PlaceholderSizes { get; set; } = new Dictionary<Guid, int>();

		/// <summary>
		/// Defaults to an empty sequence so readers need no null check before enumerating.
		/// </summary>
		public IEnumerable<Guid> DesignerTabOriginalGuids { get; set; } = Array.Empty<Guid>();

		public IActiveMeasureGroupsProvider MeasureGroupsProvider { get; set; }

		public bool? UsingQueryDesignPanel { get; set; }

		public Dictionary<Guid, Guid> PendingUniqueIdRemappings { get; set; } = new Dictionary<Guid, Guid>();
	}
}
