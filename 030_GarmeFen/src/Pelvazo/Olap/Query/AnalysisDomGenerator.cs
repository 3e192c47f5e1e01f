/*
 * Generates the MDX for an analysis query. It plugs in the analysis-specific axis summary wrapper
 * and negates calculated member formulas that the query marks for sign flipping.
 */
#region

using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources;
using GarmeFen.Resources.Query.DomGenerators;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

#endregion

namespace Pelvazo.Olap.Query {
	public class AnalysisDomGenerator : CellSetDomGenerator {
		public AnalysisDomGenerator(ICubeDefinition cubeDef, AnalysisQuery analysisQuery, ICubeConnectionInfo connection,
									IEnumerable<string> extraMemberProperties = null, bool isDimensionalityTest = false)
			: base(cubeDef, analysisQuery, connection, extraMemberProperties, isDimensionalityTest) {}

		protected override AxisSummaryTemplateWrapper CreateAxisSummaryTemplateWrapper() {
			return new AnalysisAxisSummaryTemplateWrapper(this);
		}

		protected override Formula GetPelvazoCalculatedMemberFormulaForMdx(
			PelvazoCalculatedMemberInstance calculatedMemberInstance) {
			var pelvazoCalculatedMemberInstanceFormula = base.GetPelvazoCalculatedMemberFormulaForMdx(calculatedMemberInstance);

			// All three conditions must hold: the feature switch is on, a query member in
			// SignFlips points back to this instance by Guid, and the base formula is non-null
			// with at least one component. Otherwise the base formula is returned unchanged.
			if (ResourceSwitch.SignFlipping.Enabled &&
				AnalysisQuery.SignFlips.OfType<QueryMember>()
							 .Any(m => m.SourceQueryPartId == calculatedMemberInstance.Guid) &&
				pelvazoCalculatedMemberInstanceFormula
					?.Components is { Count: > 0 }
					components) {
				// Components X, +, Y become -1, *, (, X, +, Y, ), so the negation covers the whole
				// expression rather than only its first term.
				return new Formula(pelvazoCalculatedMemberInstanceFormula.Type,
								   new IQueryPart[]
									   {
										   QueryPart.ToQueryPart(-1),
										   SystemTemplate.Multiply,
										   SystemTemplate.OpenParen
									   }.Concat(components)
									.Append(SystemTemplate.CloseParen)
									.ToArray());
			}

			return pelvazoCalculatedMemberInstanceFormula;
		}
	}
}
