/*
 * Base for the checks run on each visited query part; it returns a diagnosis, or null when the
 * part passes.
 */
using Pelvazo.Query.Diagnosis;
using Pelvazo.Query.QueryParts;


#nullable enable


namespace GarmeFen.Resources.Query.QueryDiagnosis
{
	public abstract class QueryDiagnosisValidator
	{
		public abstract QueryPartDiagnosis? Diagnose(IQueryPart queryPart, IEnumerable<IQueryPart> ancestry);
	}
}
