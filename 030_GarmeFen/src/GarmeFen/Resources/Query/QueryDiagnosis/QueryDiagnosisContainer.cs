/*
 * Walks a tree of query parts depth first and, once a part's children are done, runs the
 * configured validators on it, recording the first diagnosis per part or throwing it. The four
 * Diagnose overloads give the same pre, post and stop-recursion callbacks to the RecurseOnQuery
 * helpers. The pre step resets the part's IsValid and pushes the part onto the ancestry stack. The
 * post step pops it before validating, so validators see only its ancestors, nearest first.
 * IsValid also serves as the marker that a part has been judged.
 */
using Pelvazo.Query;
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;


namespace GarmeFen.Resources.Query.QueryDiagnosis
{
	/// <remarks>
	/// For a given set of Queryparts (recursively) run through given QueryValidators comparing against schema and performing other configured diagnostics.
	/// </remarks>
	public class QueryDiagnosisContainer : IQueryDiagnosisContainer
	{
		/// <summary>
		/// A Stack enumerates from the top, so the first element validators receive is the
		/// immediate parent.
		/// </summary>
		private readonly Stack<IQueryPart> _ancestry = new Stack<IQueryPart>();
		private readonly List<QueryPartDiagnosis> _diagnoses = new List<QueryPartDiagnosis>();
		private readonly IEnumerable<QueryDiagnosisValidator> _validators;

		public IEnumerable<QueryPartDiagnosis> Diagnoses => _diagnoses;

		public bool ThrowOnDiagnosisFailure { get; set; }

		public bool DoNotRecurseOnReferenceTemplates { get; set; }

		/// <summary>
		/// When set, the named set or calculated member whose Guid matches is still descended into;
		/// the factory sets it for a CalculatedMemberQuery.
		/// </summary>
		public Guid? RecurseOnExternalQueryPartContainerGuid { get; set; }


		internal QueryDiagnosisContainer(IEnumerable<QueryDiagnosisValidator> validators)
		{
			_validators = validators;
		}


		public void Diagnose(IQueryPart queryPart)
		{
			queryPart.RecurseOnQuery(
				null,
				null,
				PreTraverseProcess,
				PostTraverseProcess,
				ShouldNotRecurse,
				out _,
				0
			);
		}


		public void Diagnose(IEnumerable<IQueryPart> queryParts)
		{
			queryParts.RecurseOnQueryParts(
				findPredicate: null,
				traverseProcessQueryPart: null,
				preTraverseProcess: PreTraverseProcess,
				postTraverseProcess: PostTraverseProcess,
				recursePredicate: ShouldNotRecurse
			);
		}


		public void Diagnose(Formula formula)
		{
			formula.RecurseOnQuery(
				null,
				null,
				PreTraverseProcess,
				PostTraverseProcess,
				ShouldNotRecurse,
				out _,
				0
			);
		}


		public void Diagnose(IMdxQuery query)
		{
			query.RecurseOnQuery(
				findPredicate: null,
				processList: null,
				preTraverseProcessNode: PreTraverseProcess,
				postTraverseProcessNode: PostTraverseProcess,
				doNotRecurseOnPredicate: ShouldNotRecurse
			);
		}


		private bool ShouldNotRecurse(IQueryPart queryPart)
		{
			// With RecurseOnExternalQueryPartContainerGuid null, every part for which
			// DoNotRecurseOnNamedSetOrCalcMember is true is skipped. Reference templates are
			// skipped only when DoNotRecurseOnReferenceTemplates is on.
			if (queryPart.DoNotRecurseOnNamedSetOrCalcMember() && (RecurseOnExternalQueryPartContainerGuid == null || queryPart.Guid != RecurseOnExternalQueryPartContainerGuid))
			{
				return true;
			}

			if (DoNotRecurseOnReferenceTemplates)
			{
				return queryPart.DoNotRecurseOnReferenceTemplates();
			}

			return false;
		}


		private void PreTraverseProcess(IQueryPart queryPart)
		{
			queryPart.IsValid = null;
			_ancestry.Push(queryPart);
		}


		private bool PostTraverseProcess(IQueryPart queryPart, bool childrenResults)
		{
			_ancestry.Pop();

			foreach (QueryDiagnosisValidator validator in _validators)
			{
				// Checked before each validator because a validator may set IsValid itself, as
				// CellCalculationValidator does on success. The remaining validators are then
				// skipped, and the value it set stands.
				if (queryPart.IsValid != null) //diagnosis already performed
				{
					return false;
				}

				QueryPartDiagnosis diagnosis = validator.Diagnose(queryPart, _ancestry);

				if (diagnosis != null)
				{
					if (ThrowOnDiagnosisFailure)
					{
						// When throwing, _diagnoses is left untouched. Otherwise only the first
						// diagnosis per part is kept, so validator order decides which one is
						// reported.
						throw new QueryPartDiagnosisException(diagnosis);
					}
					else
					{
						_diagnoses.Add(diagnosis);
						queryPart.IsValid = false;
						return false;
					}
				}
			}

			queryPart.IsValid = true;
			// Every path returns false and childrenResults is never read, so a child's failure
			// does not mark its parent invalid.
			return false;
		}


		public static IQueryDiagnosisContainer ForSetList(SetList setList, ICubeConnectionInfo connectionInfo)
		{
			return new QueryDiagnosisContainerFactory().ForSetList(setList, connectionInfo);
		}


		public static IQueryDiagnosisContainer ForQuery(IMdxQuery query, ICubeConnectionInfo connectionInfo, bool forPercolatingDynamicDimensionality = false)
		{
			return new QueryDiagnosisContainerFactory().ForQuery(query, connectionInfo, forPercolatingDynamicDimensionality);
		}


		public static IQueryDiagnosisContainer ForResourceValidation(ICubeDefinition cubeDef)
		{
			return new QueryDiagnosisContainerFactory().ForResourceValidation(cubeDef);
		}
	}
}
