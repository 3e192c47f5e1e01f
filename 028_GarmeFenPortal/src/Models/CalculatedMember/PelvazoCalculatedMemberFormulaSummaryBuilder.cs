/*
 * Builds the summary tree for a calculated member's formula. It passes the cube definition, the
 * member's instance as a one-item query-part sequence and the member's properties to the info
 * provider factory. It then summarizes the formula through that provider.
 */
using GarmeFen.Portal.Models.QueryParts;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.CalculatedMember
{
	public class PelvazoCalculatedMemberFormulaSummaryBuilder : IPelvazoCalculatedMemberFormulaSummaryBuilder
	{
		private readonly IQueryPartSummaryBuilder<FormulaMember> _formulaMemberSummaryBuilder;
		private readonly QueryPartInfoProviderFactory _queryPartInfoProviderFactory;

		public PelvazoCalculatedMemberFormulaSummaryBuilder(
			IQueryPartSummaryBuilder<FormulaMember> formulaMemberSummaryBuilder,
			QueryPartInfoProviderFactory createInfoProviderFactory)
		{
			_formulaMemberSummaryBuilder = formulaMemberSummaryBuilder;
			_queryPartInfoProviderFactory = createInfoProviderFactory;
		}

		public ISummaryNode Build(PelvazoCalculatedMember calculatedMember)
		{
			// A member with no connection is still summarized; the factory then receives a null
			// cube definition.
			var cubeDefinition = calculatedMember.Connection?.GetCubeDef();

			var queryParts = calculatedMember.GetInstance().ToEnumerable();

			var resourceProperties = calculatedMember.Properties;

			var infoProvider = _queryPartInfoProviderFactory(cubeDefinition, queryParts, resourceProperties);

			var nodes = _formulaMemberSummaryBuilder.Build(new FormulaMember(calculatedMember.Formula), infoProvider);

			// The formula nodes are wrapped in a template field node with an empty label.
			return new TemplateFieldNode(string.Empty, nodes);
		}
	}
}
