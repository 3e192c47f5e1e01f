/*
 * Wraps a query placeholder so that its tabs come from calculations. The data-source and add
 * delegates given at construction are stored and exposed. Tab query parts are produced by passing
 * the helper's display query to the data-source delegate.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.Modules;
using Pelvazo.Olap.Query;

namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// Used to support Calculation types in DesignPlaceholders like Measures and Kpis
	/// </summary>
	[Serializable]
	public class CalculationQueryPlaceholder : TypedQueryPlaceholder
	{
		private readonly GetCalculationsDataSource _getCalculationsDataSource;
		private readonly AddCalculation _addCalcultion;

		public CalculationQueryPlaceholder(QueryPlaceholder queryPlaceholder, GetCalculationsDataSource getCalculationsDataSource,
											AddCalculation addCalculation, InlineTemplateType inlineTemplates) : base(queryPlaceholder, inlineTemplates)
		{
			_getCalculationsDataSource = getCalculationsDataSource;
			_addCalcultion = addCalculation;
		}

		public GetCalculationsDataSource GetCalculationsDataSource
		{
			get { return _getCalculationsDataSource; }
		}

		public AddCalculation AddCalculation
		{
			get { return _addCalcultion; }
		}

		public override IEnumerable<Pelvazo.Query.QueryParts.IQueryPart> GetTabQueryParts(PlaceholderHelper helper)
		{
			// The display query is cast to AnalysisQuery, so a helper whose display query is of
			// another type throws InvalidCastException here.
			return GetCalculationsDataSource((AnalysisQuery) helper.DisplayQuery);
		}

		public override Pelvazo.Query.QueryParts.FieldType FieldType
		{
			get
			{
				return Pelvazo.Query.QueryParts.FieldType.CalculationSet;
			}
		}
	}
}
