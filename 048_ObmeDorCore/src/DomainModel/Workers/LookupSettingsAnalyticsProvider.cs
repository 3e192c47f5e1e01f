/*
 * Builds column analytics for one lookup column so they refer to columns this pipeline produces.
 * It fetches the analytics, then uses sibling lookups (others with an equivalent lookup path) to
 * turn the name column and additional key columns into local output columns. Columns that no
 * sibling looks up are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Workers
{
	[SingleInstance(As = new [] { typeof(ILookupSettingsAnalyticsProvider) })]
	public class LookupSettingsAnalyticsProvider : ILookupSettingsAnalyticsProvider
	{
		private readonly ILookupColumnAnalyticsFetcher _lookupColumnAnalyticsFetcher;

		public LookupSettingsAnalyticsProvider(ILookupColumnAnalyticsFetcher lookupColumnAnalyticsFetcher)
		{
			this._lookupColumnAnalyticsFetcher = lookupColumnAnalyticsFetcher;
		}

		public IColumnAnalytics GetColumnAnalyticsForLookup(IHydratedLookupSettings lookupSettings, IReadOnlyList<IHydratedLookupSettings> siblingLookupSettings, IPipelineTableSchema localPreLookupSchema)
		{
			// Siblings exclude the lookup itself by reference and must match it part for part
			// along the whole lookup path.
			IReadOnlyList<IHydratedLookupSettings> siblings = FindSiblings(lookupSettings, siblingLookupSettings);
			
			IColumnAnalytics analytics = _lookupColumnAnalyticsFetcher.FetchLookupColumnAnalytics(lookupSettings, localPreLookupSchema);
			// Returns null when the fetcher has no analytics for this lookup.
			if (analytics != null)
			{
				IAttributeAnalytics attributeAnalytics = analytics.AttributeAnalytics;
				RemoveAdditionalKeysThatAreNotLookedUp(attributeAnalytics, siblings);
				// The name column becomes the output column of the sibling that looks up a column
				// of the same name, or null if none does.
				attributeAnalytics.NameColumn = FindRelatedColumn(attributeAnalytics.NameColumn, siblings);
				// PropertyOf is cleared rather than remapped.
				attributeAnalytics.PropertyOf = null;
				return analytics;
			}
			return null;
		}

		private static ILocalColumnReference FindRelatedColumn(ILocalColumnReference oldColumnReference, IEnumerable<IHydratedLookupSettings> siblings)
		{
			if (oldColumnReference == null)
			{
				return null;
			}

			// Matches on display name; a sibling whose name cannot be found never matches, because
			// a null result falls back to false.
			IHydratedLookupSettings possibleMatch = siblings.FirstOrDefault(s =>
				GetLookupName(s)?.Equals(oldColumnReference.Name) ?? false);

			if (possibleMatch == null)
			{
				return null;
			}

			// The new reference uses the sibling's output column id and its own display and
			// database names, not those of the column it looks up.
			return new LocalColumnReference(possibleMatch.OutputColumnId, possibleMatch.Name.Display, possibleMatch.Name.Database);
		}

		private static DisplayName GetLookupName(IHydratedLookupSettings lookupSettings)
		{
			// Prefers the current display name from the resolved lookup pipeline's schema and
			// otherwise falls back to the name stored on the lookup column.
			return
				HydratedLookupSettingsHelper.LookupPipelineReference(lookupSettings)
					.Safe(p => lookupSettings.LookupColumn.Resolve(p.Resolve().Schema))
					.Safe(c => c.Name.Display)
				?? lookupSettings.LookupColumn.Name;
		}

		private static IReadOnlyList<IHydratedLookupSettings> FindSiblings(IHydratedLookupSettings settings, IEnumerable<IHydratedLookupSettings> allSettings)
		{
			return allSettings.Where(s => !ReferenceEquals(s, settings) && SamePath(settings, s)).ToArray();
		}

		private static bool SamePath(IHydratedLookupSettings a, IHydratedLookupSettings b)
		{
			// Paths of different lengths never match; equal lengths compare parts pairwise by
			// index, and two empty paths match.
			if (a.LookupPath.Count == b.LookupPath.Count)
			{
				return a.LookupPath.Select(delegate (ILookupPathPart _, int i)
				{
					return LookupPathPartHelper.AreEquivalent(a.LookupPath[i], b.LookupPath[i]);
				}).All((bool areEquivalent) => areEquivalent);
			}
			return false;
		}

		private static void RemoveAdditionalKeysThatAreNotLookedUp(IAttributeAnalytics attributeAnalytics, IReadOnlyList<IHydratedLookupSettings> siblings)
		{
			// ToArray copies the columns before ClearAdditionalKeyColumns runs, because the lazy
			// Select is only enumerated afterward by ForEach; entries FindRelatedColumn maps to
			// null are then filtered out.
			IEnumerable<ILocalColumnReference> additionalKeyColumns = attributeAnalytics.AdditionalKeyColumns.ToArray().Select((ILocalColumnReference c) => FindRelatedColumn(c, siblings)).NotNull();
			attributeAnalytics.ClearAdditionalKeyColumns();
			additionalKeyColumns.ForEach(attributeAnalytics.AddAdditionalKeyColumn);
		}
	}
}
