/*
 * Presents a calculated member as a cell set resource that always evaluates to a single cell. Page
 * sizes are set to 1 and the evaluator reports a 1×1 size. Reading Query copies the member's
 * connection onto the resource, so the evaluator's connection-based checks see the member's
 * current connection. The evaluator runs a query only after the base checks pass and the member's
 * formula validates against that connection.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Query;
using Pelvazo.Collections.Trees;
using Pelvazo.Helpers;
using Pelvazo.Olap;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CalculatedMembers {
	[Serializable, ResourceTypeInfo(typeof(CalculatedMemberCellSetTypeInfo))]
	public class CalculatedMemberCellSet : CellSetResource {
		private PelvazoCalculatedMember _calculatedMember;
		private CalculatedMemberQuery _query;

		public override AnalysisQuery Query {
			get {
				// Assigning Connection here, before returning the query, means every caller that
				// reads Query gets a resource connection matching the member's.
				Connection = _calculatedMember.Connection;
				return _query;
			}
		}

		public override CellSetEvaluator CreateConcreteEvaluator() {
			return new CalculatedMemberCellSetEvaluator(this);
		}

		public CalculatedMemberCellSet(PelvazoCalculatedMember calculatedMember, CalculatedMemberQuery query) {
			_calculatedMember = calculatedMember;
			_query = query;

			// EnsureLists runs before PivotTableAppearance is touched, and the page sizes of 1
			// keep the single-cell result on one page in each direction.
			EnsureLists();
			PivotTableAppearance.HorizontalPageSize = 1;
			PivotTableAppearance.VerticalPageSize = 1;

			Properties.SystemResource = calculatedMember.IsSystemContent;
			Policy = calculatedMember.Policy;
		}

		public override Resource Clone() {
			return this;
		}
	}

	public class CalculatedMemberCellSetEvaluator : CellSetEvaluator {

		public CalculatedMemberCellSetEvaluator(CalculatedMemberCellSet resource) : base(resource, new CellSetDiagnosticQueryEvaluator(new DiagnosticQueryEvaluator()), null) { }

		protected override bool CanBeQueried() {
			if (!base.CanBeQueried()) {
				return false;
			}
			// The formula comes from the formula member inside the query. Validation runs against
			// ResourceInstance.Connection, which the Query getter just refreshed.
			var formula = CalculatedMemberQueryPlaceholderHelper.GetFormulaMember(this.ResourceInstance.Query).Formula;
			var validator = new FormulaValidator(formula);
			return validator.Validate(ResourceInstance.Connection).IsValid;
		}

		protected override AnalysisQuery CopyQuery() {
			var query = (CalculatedMemberQuery)ResourceInstance.Query;
			var queryCopy = new CalculatedMemberQuery();

			CopyQueryPropertiesTo(queryCopy);

			// Null DrillthroughOverrideSet and Caption become empty instances, so the copy never
			// carries nulls for these fields.
			queryCopy.DrillthroughOverrideSet = query.DrillthroughOverrideSet ?? new SetList();
			queryCopy.Caption = query.Caption ?? new SerializableUnknownType<IMember>();
			queryCopy.CalcMemberInstanceGuid = query.CalcMemberInstanceGuid;

			return queryCopy;
		}

		public override Size EvaluateQueryDimensions() {
			return new Size(1, 1);
		}
	}
}
