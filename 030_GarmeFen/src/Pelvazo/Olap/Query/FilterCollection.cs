/*
 * Keeps one SetList of filters per connection key in FilterSets and serves per-connection
 * diagnostics, dimensionality and per-catalog filters from that dictionary. The diagnostic methods
 * go through ForConnection, which creates and stores an empty SetList the first time a key is
 * seen. CleanFilters prunes entries for connections that are no longer present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Query.QueryDiagnosis;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Olap.Query
{
	[Serializable]
	public class FilterCollection : IFilterProvider
	{
		public SerializableDictionary<ConnectionKey, SetList> FilterSets { get; set; } =
			new SerializableDictionary<ConnectionKey, SetList>();

		public SetList ForConnection(ICubeConnectionInfo connection)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));
			return ForConnection(connection.Key());
		}

		public SetList ForConnection(ConnectionKey key)
		{
			var filterSet = FilterSets.GetOrDefault(key) ?? new SetList();
			// The new empty list is stored as well as returned, so edits made to it by callers are
			// kept and later lookups find the key.
			return FilterSets[key] = filterSet;
		}

		public void CleanFilters(IEnumerable<ICubeConnectionInfo> connections)
		{
			// Removes each entry whose key matches none of the given connections, so an empty
			// sequence clears every entry.
			FilterSets.RemoveAll(
				f => connections.None(c => f.Key.Equals(c.Key())));
		}

		public void RunDiagnostics(ICubeConnectionInfo connection)
		{
			var filterSet = ForConnection(connection);
			var diagnostics =
				QueryDiagnosisContainer.ForSetList(filterSet, connection);

			diagnostics.DoNotRecurseOnReferenceTemplates = true;
			// Unlike GetDiagnosisResults, a failed diagnosis throws here instead of only being
			// collected.
			diagnostics.ThrowOnDiagnosisFailure = true;
			diagnostics.Diagnose(filterSet);
		}

		public IEnumerable<QueryPartDiagnosis> GetDiagnosisResults(ICubeConnectionInfo connection)
		{
			var filterSet = ForConnection(connection);
			var diagnostics =
				QueryDiagnosisContainer.ForSetList(filterSet, connection);

			diagnostics.DoNotRecurseOnReferenceTemplates = true;
			diagnostics.Diagnose(filterSet);
			return diagnostics.Diagnoses;
		}

		public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
		{
			// Matches on DatabaseName only, so each connection sharing the catalog yields its own
			// SetListFilter.
			return from filterSet in
				FilterSets
					.Where(f => f.Key.DatabaseName == catalog)
					.Select(f => f.Value)
				select new SetListFilter(filterSet);
		}

		public IEnumerable<IResourceReference> GetResourceReferences() =>
			QueryPartTraversal.GetResourceReferences(FilterSets.Values);

		public void PopulateDimensionality(ICubeConnectionInfo connection)
		{
			// Reads the dictionary directly rather than through ForConnection, so no empty SetList
			// is added here.
			var filterSet = FilterSets[connection.Key()];
			if(filterSet != null)
				DimensionalityCalculator.CalculateDimensionality(filterSet, connection);
		}
	}
}
