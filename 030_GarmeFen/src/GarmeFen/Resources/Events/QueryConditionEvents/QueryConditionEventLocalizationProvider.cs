/*
 * Collects the localizable strings of a query condition event by putting the general resource
 * strings first, followed by the strings from its query parts. Both sources are injected
 * providers, and the event itself is passed to the query-part provider as a query-part container.
 */
using System.Linq;
using System.Collections.Generic;

using Pelvazo.Query;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Events.QueryConditionEvents;

public class QueryConditionEventLocalizationProvider : IResourceLocalizationProvider<QueryConditionEvent>
	{
	readonly IResourceLocalizationProvider<Resource> resourceLocalization;
	readonly IQueryPartContainerLocalizationProvider queryLocalization;
	public QueryConditionEventLocalizationProvider(IResourceLocalizationProvider<Resource> resourceLocalization, IQueryPartContainerLocalizationProvider queryLocalization)
		{
		this.resourceLocalization = resourceLocalization;
		this.queryLocalization = queryLocalization;
		}

	public IEnumerable<ILocalizableString> LocalizableStrings(QueryConditionEvent resource)
		{
		return resourceLocalization.LocalizableStrings(resource).Concat(queryLocalization.LocalizableStrings(resource));
		}
	}
