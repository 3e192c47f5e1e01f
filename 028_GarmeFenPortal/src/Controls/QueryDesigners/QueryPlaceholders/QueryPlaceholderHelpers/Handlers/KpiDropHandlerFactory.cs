/*
 * Routes KPI pin placeholders, and set lists of the KpiBoundaries inline template type, to their
 * own handlers, and leaves other placeholders to the shared query factory. The pin test runs
 * first, so a pin placeholder never reaches the boundaries check. Handlers build queries with a
 * KpiQueryBuilder, which needs the query to be a KpiQuery.
 */
using GarmeFen.Resources.Query.QueryBuilders;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers
{
	internal class KpiDropHandlerFactory : QueryDropHandlerFactory
	{
		#region Constructor

		public KpiDropHandlerFactory(KpiQueryPlaceholderHelper kpiQueryPlaceholderHelper)
			: base(kpiQueryPlaceholderHelper)
		{
		}

		#endregion

		#region Public Overrides

		public override IDropHandler CreateDropHandler(TabDropInfo dropInfo, TypedQueryPlaceholder placeholder)
		{
			if (placeholder is KpiPinQueryPlaceholder)
			{
				return GetPinsDropHandler(dropInfo);
			}

			var setListPlaceholder = placeholder as SetListQueryPlaceholder;
			if (setListPlaceholder != null && setListPlaceholder.InlineTemplateType == InlineTemplateType.KpiBoundaries)
			{
				return GetBoundariesDropHandler(dropInfo);
			}

			return base.CreateDropHandler(dropInfo, placeholder);
		}

		#endregion

		#region Private Methods

		private KpiPinsDropHandler GetPinsDropHandler(TabDropInfo dropInfo)
		{
			// Both special handlers get the query drop context, so they use the same
			// KpiQueryBuilder.
			return new KpiPinsDropHandler(GetQueryDropContext(dropInfo));
		}

		private KpiBoundariesDropHandler GetBoundariesDropHandler(TabDropInfo dropInfo)
		{
			return new KpiBoundariesDropHandler(GetQueryDropContext(dropInfo));
		}

		protected override QueryBuilder GetQueryBuilder(MdxQuery query)
		{
			return new KpiQueryBuilder((KpiQuery)query, Connection);
		}

		#endregion
	}
}
